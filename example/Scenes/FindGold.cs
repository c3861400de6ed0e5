// The coin-catching game: coins fall from a spawner circling over the floor; the catcher (goldPaly),
// moved by the world, catches them before the 60 s or the 10 lives run out.
using UnityEngine;

public static partial class Scenes
{
    [Scene]
    static void FindGold()
    {
        FindShell();
        AudioController().audioClip = System.Array.ConvertAll(new[] { "over", "smoke", "click", "clip3", "gold", "miss", "win", "go" }, n => new AudioClip(n, 0.5f));

        // the coin kinds: templates under an inactive parent, so only their copies fall
        GameObject tree = Obj("treeDM", typeof(treeDM));
        Obj("treeDM/FallingObject").SetActive(false);
        for (int i = 0; i < 4; i++)
        {
            GameObject coin = Obj("treeDM/FallingObject/" + i, typeof(gold), typeof(SphereCollider), typeof(Rigidbody));
            // Each coin kind is tagged with its index as text, 0 to 3.
            coin.tag = i.ToString();
            coin.GetComponent<gold>().m_speed = 2;
            coin.GetComponent<SphereCollider>().radius = 0.25f;
            // Kinematic, so physics does not move the coins; the Rigidbody is what lets trigger
            // contacts with the catcher and floor be reported, as neither of those has one.
            coin.GetComponent<Rigidbody>().isKinematic = true;
        }
        EnemySpawn spawn = Obj("treeDM/EnemySpawn", typeof(EnemySpawn)).GetComponent<EnemySpawn>();
        // The spawner starts 2 units out from Center at the same height 6, right above the
        // catcher's x.
        spawn.transform.position = new Vector3(2, 6, 0);
        spawn.m_tag = Obj("treeDM/Center").transform;
        spawn.m_tag.position = new Vector3(0, 6, 0);

        string ui = "UI Root/showGold/goldGameUI/";
        Obj("UI Root/showGold", typeof(UIManager));
        // NGUI draws the higher panel depth on top, so uigroup_02 lies over uigroup_01.
        Obj(ui + "uigroup_01", typeof(UIPanel), typeof(startPlan)).GetComponent<UIPanel>().depth = 1;
        Obj(ui + "uigroup_01/start");
        string run = ui + "uigroup_02/";
        Obj(ui + "uigroup_02", typeof(UIPanel), typeof(runPlan)).GetComponent<UIPanel>().depth = 2;
        // These four buttons start hidden; the next four start shown.
        foreach (string b in new[] { "contuin", "mask", "play_stop", "start" }) Obj(run + b).SetActive(false);
        foreach (string b in new[] { "noteConut", "note", "refresh", "Accept" }) Obj(run + b);
        // The start values: countdown sprite pic_3, score 0, lives 10, time 60.
        Obj(run + "countDown", typeof(UISprite)).GetComponent<UISprite>().spriteName = "pic_3";
        Obj(run + "GameCount/counter", typeof(UILabel)).GetComponent<UILabel>().text = "0";
        Obj(run + "GameCount/LifeConut", typeof(UILabel)).GetComponent<UILabel>().text = "10";
        Obj(run + "GameCount/TimeCounter", typeof(UILabel)).GetComponent<UILabel>().text = "60";
        for (int i = 0; i < 10; i++) Obj(run + "GameState/" + i, typeof(UISprite));
        Obj(run + "GameState/9").transform.localPosition = new Vector3(0, 15, 0);

        // the catcher, above the floor that takes the coins it misses
        GameObject catcher = Obj("goldPaly", typeof(BoxCollider), typeof(goldPaly));
        // Under the spawner's starting x, 5 units below it; its trigger box is 1 wide and 0.4
        // high.
        catcher.transform.position = new Vector3(2, 1, 0);
        catcher.GetComponent<BoxCollider>().size = new Vector3(1, 0.4f, 1);
        catcher.GetComponent<BoxCollider>().isTrigger = true;
        Obj("goldPaly/FX_Smoke");
        GameObject floor = Obj("glodClear", typeof(BoxCollider), typeof(glodClear));
        // Far wider than the catcher, so a coin that gets past it still meets this trigger.
        floor.GetComponent<BoxCollider>().size = new Vector3(10, 0.2f, 10);
        floor.GetComponent<BoxCollider>().isTrigger = true;
    }
}
