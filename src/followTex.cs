/*
 * Drags this object with the mouse while button 0 is held. It keeps the object's offset from the
 * cursor, projected at the object's own screen depth. Start launches the coroutine once.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// 功能描述:点击物体(镜头)，跟随鼠标自动移动.鼠标松开后停止.
/// 适用范围:编辑器内便于使用.
/// 如何使用:将该部分附加在移动物体上.
/// </summary>
public class followTex: MonoBehaviour
{
    void Start()
    {
        StartCoroutine(OnMouseDown());
    }
    IEnumerator OnMouseDown()
    {
        Vector3 screenSpace = GameObject.Find("Main Camera").GetComponent<Camera>().WorldToScreenPoint(transform.position);
        Debug.LogError(screenSpace);
        // The offset keeps the grab point, so the object does not jump to center on the cursor.
        Vector3 offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));

        // If the button is up when this starts, the loop is skipped and the object stays put.
        while (Input.GetMouseButton(0))
        {
            Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);
            Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenSpace) + offset;
            transform.position = curPosition;
            // Moves once per physics step.
            yield return new WaitForFixedUpdate();
        }
    }

}
