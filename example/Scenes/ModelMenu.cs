// The model menu: TagMenu's four tabs (icon sprite, label) over the person, border, festival and item
// views, each with two items and a cancel item, and the two models of each kind that they show.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    [Scene]
    static void ModelMenu()
    {
        string[] names = { "Person", "Border", "Festival", "Item" }, labels = { "人物", "边框", "节日", "道具" };
        Type[] views = { typeof(PersonView), typeof(BorderView), typeof(FestivalView), typeof(ItemView) };
        Type[] items = { typeof(PersonItem), typeof(BorderItem), typeof(FestivalItem), typeof(EquipItem) };
        Type[] models = { typeof(Person), typeof(Border), typeof(Festival), typeof(Equip) };
        TagMenu menu = Obj("UI Root/TagMenu", typeof(TagMenu)).GetComponent<TagMenu>();
        menu.tagItemList = new List<TagItem>();
        menu.MenuContentViewList = new List<MenuContentView>();
        for (int i = 0; i < 4; i++)
        {
            string n = names[i].ToLower();
            TagItem tag = Obj("UI Root/TagMenu/Tag" + i, typeof(TagItem), typeof(BoxCollider)).GetComponent<TagItem>();
            tag.idx = i; tag.normalIcon = "tab_" + n + "_n"; tag.selectedIcon = "tab_" + n + "_s";
            tag.iconSprite = Obj("UI Root/TagMenu/Tag" + i + "/Icon", typeof(UISprite)).GetComponent<UISprite>();
            tag.iconSprite.spriteName = tag.normalIcon;
            tag.lb = Obj("UI Root/TagMenu/Tag" + i + "/Label", typeof(UILabel)).GetComponent<UILabel>();
            tag.lb.text = labels[i];
            menu.tagItemList.Add(tag);

            // the view's list of models: two models of its kind, hidden until an item shows one
            string view = "UI Root/" + names[i] + "View";
            MenuContentView v = (MenuContentView)Obj(view, views[i]).GetComponent(views[i]);
            menu.MenuContentViewList.Add(v);
            var list = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(models[i]));
            for (int k = 0; k < 3; k++)
            {
                Component item = Obj(view + "/" + (k < 2 ? "Item" + k : "Cancel"), items[i], typeof(BoxCollider)).GetComponent(items[i]);
                items[i].GetField("idx").SetValue(item, k);
                items[i].GetField("isCancel").SetValue(item, k == 2);
                if (k == 2) continue;
                GameObject model = Obj("Models/" + models[i].Name + k, models[i]);
                model.SetActive(false);
                list.Add(model.GetComponent(models[i]));
            }
            views[i].GetField(names[i] == "Item" ? "equipList" : n + "List").SetValue(v, list);
            v.gameObject.SetActive(i == 0);
        }
    }
}
