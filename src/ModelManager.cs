/*
 * One shared instance, created eagerly, shows the chosen models and remembers the last Person it
 * showed. HideAll finds every active Person, Border, Festival and Equip in the scene and hides
 * each one, but it leaves CurActivePersonModel as it was.
 */
using UnityEngine;

/// <summary>
/// 模型管理: 显示菜单中选中的人物、边框、节日、装备模型
/// </summary>
public class ModelManager
{
    static readonly ModelManager instance = new ModelManager();

    public static ModelManager Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// 当前选中的人物模型, 取消选择时为空
    /// </summary>
    public Person CurActivePersonModel
    {
        get;
        set;
    }

    /// <summary>
    /// 隐藏场景中所有正在显示的模型
    /// </summary>
    public void HideAll()
    {
        foreach (Person m in Object.FindObjectsOfType<Person>()) m.Hide();
        foreach (Border m in Object.FindObjectsOfType<Border>()) m.Hide();
        foreach (Festival m in Object.FindObjectsOfType<Festival>()) m.Hide();
        foreach (Equip m in Object.FindObjectsOfType<Equip>()) m.Hide();
    }

    public void ShowPerson(Person person)
    {
        // Show runs before the person is recorded, so a null person throws before the current
        // model changes.
        person.Show();
        CurActivePersonModel = person;
    }

    public void ShowBorder(Border border)
    {
        border.Show();
    }

    public void ShowFestival(Festival festival)
    {
        festival.Show();
    }

    public void ShowEquip(Equip equip)
    {
        equip.Show();
    }
}
