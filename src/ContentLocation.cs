using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On a shop panel's scroll content (a two-column GridLayoutGroup whose anchoredPosition.y is
/// -height/2 at the top): scrolls so that an item sits in the middle of the parent's view.
/// </summary>
public class ContentLocation : MonoBehaviour
{
    private const int COLUMNS = 2;

    public void LocateToImidiately(RectTransform item)
    {
        GetComponent<RectTransform>().anchoredPosition = TargetFor(item);
    }

    public void LocateTo(RectTransform item)
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", GetComponent<RectTransform>().anchoredPosition, "to", TargetFor(item),
            "time", 0.5, "easetype", iTween.EaseType.easeInOutQuart, "onupdate", "UpdatePosition"));
    }

    private void UpdatePosition(Vector2 pos)
    {
        GetComponent<RectTransform>().anchoredPosition = pos;
    }

    /// <summary>
    /// The item's row comes from its place in the grid, as the layout puts it.
    /// </summary>
    private Vector2 TargetFor(RectTransform item)
    {
        var content = GetComponent<RectTransform>();
        var grid = GetComponent<GridLayoutGroup>();
        float viewHeight = transform.parent.GetComponent<RectTransform>().rect.height;
        float height = content.sizeDelta.y;
        int row = item.GetSiblingIndex() / COLUMNS;
        float itemCenter = grid.padding.top + row * (grid.cellSize.y + grid.spacing.y) + grid.cellSize.y / 2;
        float scroll = Mathf.Clamp(itemCenter - viewHeight / 2, 0, Mathf.Max(0, height - viewHeight));
        return new Vector2(content.anchoredPosition.x, -height / 2 + scroll);
    }
}
