/*
 * Drives the model menu's tabs, item buttons and cancel buttons. It checks which tab looks
 * selected, which view is active and which of the scene's eight models are shown. The models come
 * in pairs, named by Models with 0 or 1 appended. ModelManager tracks the Person component of the
 * person model being shown.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// The model menu (scene ModelMenu), driven through the host.
public class ModelMenuTests
{
    static readonly string[] Models = { "Person", "Border", "Festival", "Equip" };

    /// <summary>
    /// Three frames let the scene finish starting before the first check.
    /// </summary>
    static HostRun Start() { var run = new HostRun("ModelMenu"); run.Run("frames 3"); return run; }
    static bool Active(string path) { return Host.Find(path).activeSelf; }
    /// <summary>
    /// The path is quoted because "UI Root" contains a space.
    /// </summary>
    static string Click(string path) { return "click \"UI Root/" + path + "\""; }
    /// The models shown, by name.
    static string[] Shown()
    {
        // The result follows the fixed order of Models, so array comparisons see each model at
        // most once, and an empty array means none is shown.
        return Models.SelectMany(m => new[] { m + 0, m + 1 }).Where(n => Active("Models/" + n)).ToArray();
    }
    static void AssertTab(int i, bool selected)
    {
        string tag = "UI Root/TagMenu/Tag" + i;
        // A selected tab has an icon sprite ending in _s and a label blue of 198 out of 255; an
        // unselected tab has _n and 255.
        Assert.EndsWith(selected ? "_s" : "_n", Host.Find(tag + "/Icon").GetComponent<UISprite>().spriteName);
        Assert.Equal(selected ? 198 : 255, Mathf.RoundToInt(Host.Find(tag + "/Label").GetComponent<UILabel>().color.b * 255));
    }

    [Fact]
    public void ATabsClickSelectsItAndShowsItsViewInsteadOfThePrevious()
    {
        var run = Start();
        AssertTab(0, true);
        // Only the person view is active at start. Tab 3 opens ItemView, whose items show the
        // Equip models.
        Assert.Equal(new[] { true, false, false, false }, new[] { "Person", "Border", "Festival", "Item" }.Select(v => Active("UI Root/" + v + "View")));
        run.Run(Click("TagMenu/Tag2"), "frames 1");
        AssertTab(0, false); AssertTab(2, true);
        Assert.False(Active("UI Root/PersonView"));
        Assert.True(Active("UI Root/FestivalView"));
        run.Run(Click("TagMenu/Tag1"), "frames 1");
        AssertTab(2, false); AssertTab(1, true);
        Assert.False(Active("UI Root/FestivalView"));
        Assert.True(Active("UI Root/BorderView"));
    }

    [Fact]
    public void AnItemShowsItsModelAndTheNextItemHidesIt()
    {
        var run = Start();
        run.Run(Click("PersonView/Item0"), "frames 1");
        Assert.Equal(new[] { "Person0" }, Shown());
        Assert.Same(Host.Find("Models/Person0").GetComponent<Person>(), ModelManager.Instance.CurActivePersonModel);
        run.Run(Click("PersonView/Item1"), "frames 1");
        Assert.Equal(new[] { "Person1" }, Shown());
        Assert.Same(Host.Find("Models/Person1").GetComponent<Person>(), ModelManager.Instance.CurActivePersonModel);
    }

    [Fact]
    public void OneModelIsShownAtATimeAcrossTheViews()
    {
        var run = Start();
        // The clicks take effect without frames between them, and each item click hides whatever
        // model another view had shown.
        run.Run(Click("PersonView/Item1"), Click("TagMenu/Tag1"), Click("BorderView/Item0"));
        Assert.Equal(new[] { "Border0" }, Shown());
        run.Run(Click("TagMenu/Tag3"), Click("ItemView/Item1"));
        Assert.Equal(new[] { "Equip1" }, Shown());
        run.Run(Click("TagMenu/Tag2"), Click("FestivalView/Item0"), Click("TagMenu/Tag0"), Click("PersonView/Item1"));
        Assert.Equal(new[] { "Person1" }, Shown());
    }

    [Fact]
    public void CancelInAnyViewHidesEveryModelAndClearsThePerson()
    {
        var run = Start();
        // Cancel in the festival view also hides the person model shown from another view and
        // clears the current person.
        run.Run(Click("PersonView/Item0"), Click("TagMenu/Tag2"), Click("FestivalView/Cancel"));
        Assert.Empty(Shown());
        Assert.Null(ModelManager.Instance.CurActivePersonModel);
        // After a cancel, a fresh click on the same item shows its model again.
        run.Run(Click("FestivalView/Item1"), Click("FestivalView/Cancel"), Click("FestivalView/Item1"));
        Assert.Equal(new[] { "Festival1" }, Shown());
    }
}
