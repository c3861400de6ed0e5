/*
 * Each frame orbits this object around m_tag about the world Y axis, reversing direction at random
 * intervals. On a separate random timer it instantiates one of four entries of
 * treeDM.Self.Dic_ShowGold at its current position, chosen by a weighted roll.
 */
using UnityEngine;

public class EnemySpawn : MonoBehaviour
{
    public Transform m_Gold;
    float num;
    protected Transform m_transform;    //获取自身位置
    public Transform m_tag;             //旋转中心位置
    public Transform m_fader;
    protected float m_timer = 5.0f;     //生成计时器
    protected float m_time_c = 8.0f;    //左右旋转计时
    protected float m_direction = 35f;  //生成方向变化范围
    protected float m_angel = 5f;       //左右旋转速度


    void Start()
    {
        m_transform = this.transform;
        m_fader = GameObject.Find("UI Root" + "/" + "showGold" + "/" + "goldGameUI" + "/" + "uigroup_02" + "/" + "Accept").transform;
    }
    void Update()
    {
        m_time_c -= Time.deltaTime;
        if (m_time_c <= 0)
        {
            // Integer overload, so the next reversal comes after 2 to 19 whole seconds.
            m_time_c = Random.Range(2, 20);
            m_angel = -m_angel;
        }
        m_transform.RotateAround(m_tag.position, Vector3.up, m_angel * Time.deltaTime);


        m_timer -= Time.deltaTime;
        if (m_timer <= 0)
        {
            // Random.value*3 lies in 0..3, and anything below 2 becomes 1, so the next spawn comes
            // after exactly 1 second or after 2 to 3 seconds.
            m_timer = Random.value * 3.0f;
            if (m_timer < 2.0f)
                m_timer = 1.0f;

            // Integer roll 0..99: 0-75 (76%) picks key 0, 76-90 (15%) key 2, 91-95 (5%) key 1 and
            // 96-99 (4%) key 3.
            num = Random.Range(0, 100);
            if (num <= 75)
            {
                Instantiate(treeDM.Self.Dic_ShowGold[0].trans, m_transform.position, Quaternion.identity);
            }
            if (num > 75 && num <= 90)
            {
                Instantiate(treeDM.Self.Dic_ShowGold[2].trans, m_transform.position, Quaternion.identity);
            }
            if (num > 90 && num <= 95)
            {
                Instantiate(treeDM.Self.Dic_ShowGold[1].trans, m_transform.position, Quaternion.identity);
            }
            if (num > 95 && num < 100)
            {
                Instantiate(treeDM.Self.Dic_ShowGold[3].trans, m_transform.position, Quaternion.identity);
            }
        }
    }
}
