/*
 * One tab of a tag menu. Changing its state swaps the icon sprite name and the label colour, white
 * for normal and teal for selected, and records the new state.
 */
using UnityEngine;

public class TagItem : MonoBehaviour
{

    public string normalIcon;

    public string selectedIcon;

    public UISprite iconSprite;

    public UILabel lb;

    public int idx;

    private State state;

    /// <summary>
    /// RGB values 26, 177 and 198 scaled to the 0 to 1 range that Color expects.
    /// </summary>
    private static Color selectedColor = new Color(26f / 255f, 177f / 255f, 198f / 255f);
    private static Color normalColor = new Color(1f, 1f, 1f);

    public enum State
    {
        Normal,
        Selected
    }

    public void SetSelectedState()
    {
        iconSprite.spriteName = selectedIcon;
        lb.color = selectedColor;
        state = State.Selected;
    }

    public void SetNormalState()
    {
        iconSprite.spriteName = normalIcon;
        lb.color = normalColor;
        state = State.Normal;
    }
}
