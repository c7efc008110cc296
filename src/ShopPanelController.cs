/*
 * Runs a four-tab skin shop in which each tab button owns a panel of skins, and choosing a tab
 * slides the open panel off to one side while the chosen one slides in. Start lays out buttons and
 * panels, loads each chapter's skin IDs and prices from the shop table, and fills each panel with
 * commodity items. It then centers the first panel. Item buttons lead to OnPurchaseClick or
 * OnSelctClick, which spend coins and record the equipped skin through SkinShopDataManager, and
 * PanelOf maps any item button back to its panel. While a slide runs, isMoving blocks further tab
 * clicks until SetMiddlePanel snaps every panel into place.
 */
using System;
using System.Collections.Generic;
using StartScene;
using UnityEngine;
using UnityEngine.UI;

public class ShopPanelController : StartScene.Singleton<ShopPanelController> {
    public const int buttonCount = 4;
    /// <summary>
    /// Child 4 of this object holds the panels, and children 0-3 are the tab buttons in the same
    /// order as the panels.
    /// </summary>
    private const int CONTENT_INDEX = 4;
    public GameObject ChestPanel;
    /// <summary>
    /// Needs at least 2 × buttonCount sprites: indices 0-3 are the normal tab images and 4-7 the
    /// selected ones.
    /// </summary>
    public Sprite[] ButtonSprites;
    /// <summary>
    /// One face sprite per chapter, indexed by chapter minus one.
    /// </summary>
    public Sprite[] CharacterSprites;
    /// <summary>
    /// Invoked after a purchase with the new coin total.
    /// </summary>
    public Action<float> UpdateCoin;
    /// <summary>
    /// Invoked with the newly chosen tab as a 1-based chapter number.
    /// </summary>
    public Action<int> ChangePanelClick;

    /// <summary>
    /// Per 0-based chapter, skin IDs keyed from 1 up to the count; item names reuse these keys.
    /// </summary>
    private Dictionary<int, string>[] EachChapterSkinID = new Dictionary<int, string>[buttonCount];
    private Dictionary<string, float> SkinPrice = new Dictionary<string, float>();
    private Dictionary<string, int> SkinChapter = new Dictionary<string, int>();
    /// <summary>
    /// The item shown as equipped in each panel, or null when that panel has none.
    /// </summary>
    private readonly EachCommodity[] SelectedCommodity = new EachCommodity[buttonCount];
    private Button[] buttons;
    private RectTransform[] buttonRects;
    private GameObject[] panels;
    private RectTransform[] panelRects;
    private Vector2 panelSize;
    public const float TopPadding = 25f;//gap between top panel and shop panel
    private float totalHeight;
    private float totalWidth;
    private float buttonHeight;
    /// <summary>
    /// Index of the centered panel; it changes only when SetMiddlePanel ends a slide.
    /// </summary>
    private int selectedPanel;
    /// <summary>
    /// Target tab of the running slide, read by UpdateClickPanel on every tween step.
    /// </summary>
    private int clickIndex;
    /// <summary>
    /// Off-screen resting spots for panels to the left and right of the centered one.
    /// </summary>
    private Vector2 leftBerth;
    private Vector2 rightBerth;
    private iTween.EaseType aniType = iTween.EaseType.easeInOutQuart;
    private bool isMoving;

    private void Start() {
        isMoving = false;
        if (GlobalConfig.IS_IPHONEX) {
            AdjustIphoneX();
        }

        totalHeight = GetComponent<RectTransform>().rect.height;
        totalWidth = GetComponent<RectTransform>().rect.width;
        buttonHeight = transform.GetChild(0).GetComponent<RectTransform>().rect.height;
        buttons = new Button[buttonCount];
        buttonRects = new RectTransform[buttonCount];
        panels = new GameObject[buttonCount];
        panelRects = new RectTransform[buttonCount];
        // Panels take the full width and the height below the buttons less a 15-unit margin, e.g.
        // height 1000 with 100-unit buttons gives 885.
        panelSize = new Vector2(totalWidth, totalHeight - buttonHeight - 15);

        // Must run before InitEachPanel, which reads panelRects.
        InitButtonAndPanel();

        var skinRead = new ReadSkinTable("line_physics/CSV/spin");
        var shopRead = new ReadShopTable("line_physics/CSV/shop");
        EachChapterSkinID = shopRead.EachChapterSkinID;

        SkinPrice = shopRead.SkinPrice;
        SkinChapter = shopRead.SkinChapter;

        InitEachPanel();

        // Placing the center half a panel beyond the parent's edge keeps it fully off screen:
        // parent width 750 and panel width 750 give x = -750.
        leftBerth = new Vector2(-transform.parent.GetComponent<RectTransform>().rect.width / 2f - panelSize.x / 2f,
            -panelSize.y / 2f - buttonHeight);
        rightBerth = new Vector2(transform.parent.GetComponent<RectTransform>().rect.width / 2f + panelSize.x / 2f,
            -panelSize.y / 2f - buttonHeight);
        selectedPanel = 0;
        // Centers panel 0 and parks panels 1-3 on the right berth.
        SetMiddlePanel(selectedPanel);

        ChangeBtnSprite(selectedPanel);
    }

    private void AdjustIphoneX() {
        var rect = GetComponent<RectTransform>();
        rect.anchorMin = new Vector2(0.5f, 0);
        rect.anchorMax = new Vector2(0.5f, 0);
        // With a centered pivot this is the bottom edge of the rect.
        var y = rect.anchoredPosition.y - rect.rect.height / 2;

        var size = rect.sizeDelta;
        // Height shrinks by 133 units, and the new center is set so the bottom edge stays where it
        // was.
        size.y -= 133;
        rect.sizeDelta = size;
        rect.anchoredPosition = new Vector2(0, y + rect.sizeDelta.y / 2);
        // Stretch anchors are restored only after sizing with point anchors, where sizeDelta
        // equals the real size.
        rect.anchorMin = Vector2.zero;
        rect.anchorMax = Vector2.one;
        rect.ForceUpdateRectTransforms();
    }

    private void InitButtonAndPanel() {
        //初始化三个按钮和panel
        for (var i = 0; i < buttonCount; i++) {
            buttons[i] = transform.GetChild(i).GetComponent<Button>();
            var button = buttons[i];
            // A per-iteration local is captured so each listener gets its own button instead of
            // the shared loop variable.
            buttons[i].onClick.AddListener(() => { SelectPanelClick(button); });
            buttonRects[i] = transform.GetChild(i).GetComponent<RectTransform>();
            panels[i] = transform.GetChild(CONTENT_INDEX).GetChild(i).gameObject;
            panelRects[i] = panels[i].GetComponent<RectTransform>();
            panelRects[i].sizeDelta = panelSize;
            // A starting spot only; SetMiddlePanel later moves every panel to the center or a
            // berth.
            panelRects[i].anchoredPosition = new Vector2(0,
                -buttonHeight - 20 - panelSize.y / 2 - TopPadding);
        }
    }

    private void InitEachPanel() {
        // i is the 1-based chapter, so the arrays are indexed with i - 1.
        for (var i = 1; i <= EachChapterSkinID.Length; i++) {
            var grid = panelRects[i - 1].GetComponentInChildren<GridLayoutGroup>();
            var content = panelRects[i - 1].GetChild(0).GetComponent<RectTransform>();
            //行数
            var rows = (EachChapterSkinID[i - 1].Count + 1) / 2;
            // E.g. top padding 20, cell height 200, spacing 20 and 3 rows give 20 + 220 × 3 = 680.
            var height = grid.padding.top + (grid.cellSize.y + grid.spacing.y) * rows;
            var size = content.sizeDelta;
            size.y = height;
            content.sizeDelta = size;

            for (var j = 1; j <= EachChapterSkinID[i - 1].Count; j++) {
                var item = Instantiate(Resources.Load<GameObject>("line_physics/Pre/Commodity"));
                item.transform.SetParent(content);
                item.transform.localScale = Vector3.one;
                // The name is the skin's key in the chapter dictionary, which OnPurchaseClick
                // parses back.
                item.name = j.ToString();
                var ID = EachChapterSkinID[i - 1][j];
                var sprite = Resources.Load<Sprite>("line_physics/hats/" + ID);
                item.GetComponent<EachCommodity>().SkinID = ID;
                item.GetComponent<EachCommodity>().SetSkinSprite(sprite);
                // Every listed ID needs a price entry, or this lookup throws.
                item.GetComponent<EachCommodity>().SetPrice(SkinPrice[ID]);
                if (SkinShopDataManager.Instance.IsSkinUnlock(ID)) {
                    item.GetComponent<EachCommodity>().SetCommodityState(EachCommodity.CommodityState.Unlock);
                } else {
                    item.GetComponent<EachCommodity>().SetCommodityState(EachCommodity.CommodityState.Lock);
                }

                // The saved equipped skin overrides Lock or Unlock with Using, and the scroll
                // content is moved to show it.
                if (SkinShopDataManager.Instance.GetChapterSkinID(i) == ID) {
                    item.GetComponent<EachCommodity>().SetCommodityState(EachCommodity.CommodityState.Using);
                    SelectedCommodity[i - 1] = item.GetComponent<EachCommodity>();
                    // Layout is rebuilt first so the new item already has its final position.
                    Canvas.ForceUpdateCanvases();
                    var rect = item.GetComponent<RectTransform>();
                    panelRects[i - 1].GetChild(0).GetComponent<ContentLocation>().LocateToImidiately(rect);
                }

                item.GetComponent<EachCommodity>().SetFaceSprite(CharacterSprites[i - 1]);
                // Chapter 3 items hide the face and give the skin image the face's size.
                if (i == 3) {
                    var faceSize = item.GetComponent<EachCommodity>().Face.GetComponent<RectTransform>().sizeDelta;
                    item.GetComponent<EachCommodity>().Face.gameObject.SetActive(false);
                    item.GetComponent<EachCommodity>().Skin.GetComponent<RectTransform>().sizeDelta = faceSize;
                }

                // Both listeners pass the purchase button; the handlers only use its parent item,
                // so either button serves.
                var button = item.GetComponent<EachCommodity>().PurchaseBtn;
                item.GetComponent<EachCommodity>().PurchaseBtn.onClick.AddListener(() => { OnPurchaseClick(button); });
                item.GetComponent<EachCommodity>().SelectBtn.onClick.AddListener(() => { OnSelctClick(button); });
            }

            // With nothing equipped, the content is set to half its height down.
            if (SelectedCommodity[i - 1] == null) {
                content.anchoredPosition = new Vector2(0, -size.y / 2);
            }
        }
    }

    /// <summary>
    /// Snaps panels before index to leftBerth, later ones to rightBerth and index to the center.
    /// Off-screen panels without an equipped item reset their scroll, and the centered one scrolls
    /// to its equipped item. It is also the slide's completion callback, so it clears isMoving.
    /// </summary>
    private void SetMiddlePanel(int index) {
        for (var i = 0; i < panelRects.Length; i++) {
            if (i < index) {
                panelRects[i].anchoredPosition = leftBerth;
                if (SelectedCommodity[i] == null) {
                    panelRects[i].transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition =
                        new Vector2(0, -panelRects[i].transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.y / 2);
                }
            }
            else if (i > index) {
                panelRects[i].anchoredPosition = rightBerth;
                if (SelectedCommodity[i] == null) {
                    panelRects[i].transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition =
                        new Vector2(0, -panelRects[i].transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.y / 2);
                }
            }
            else {
                panelRects[index].anchoredPosition = new Vector2(0,
                    -panelSize.y / 2 - buttonHeight - 20);
                if (SelectedCommodity[i] != null) {
                    var rect = SelectedCommodity[i].GetComponent<RectTransform>();
                    panelRects[index].transform.GetChild(0).GetComponent<ContentLocation>().LocateTo(rect);
                }
            }
        }

        selectedPanel = index;
        isMoving = false;
    }

    /// <summary>
    /// E.g. index 2 gives button 2 sprite 6 and the others sprites 0, 1 and 3.
    /// </summary>
    private void ChangeBtnSprite(int index) {
        for (var i = 0; i < buttonCount; i++) {
            if (i == index) {
                buttons[i].GetComponent<Image>().sprite = ButtonSprites[buttonCount + i];
            }
            else {
                buttons[i].GetComponent<Image>().sprite = ButtonSprites[i];
            }
        }
    }

    private void SelectPanelClick(Button button) {
        if (isMoving) return;
        // A button that matches none falls back to tab 0.
        clickIndex = 0;
        for (var i = 0; i < buttonCount; i++) {
            if (button == buttons[i]) {
                clickIndex = i;
            }
        }
        
        // Clicking the open tab does nothing, not even the sound.
        if(clickIndex == selectedPanel) return;
        AudioManager.Instance.PlayAudioEffect("button");
        ChangeBtnSprite(clickIndex);
        ChangePanelClick(clickIndex + 1);
        
        var des = Vector2.zero;
        var from = panelRects[selectedPanel].anchoredPosition;
        isMoving = true;
        // A tab to the left pushes the current panel off to the right, and a tab to the right
        // pushes it left.
        if (clickIndex < selectedPanel) {
            des = rightBerth;
        }
        else if (clickIndex > selectedPanel) {
            des = leftBerth;
        }

        // iTween calls the named onupdate method on this object with each interpolated Vector2
        // over 0.5 seconds.
        iTween.ValueTo(gameObject, iTween.Hash("from", from, "to", des, "onupdate", "UpdateSelectedPanel", "time",
            0.5, "easetype", aniType));
        // The clicked panel moves from its berth to where the current panel started, and
        // SetMiddlePanel(clickIndex) runs at the end.
        var curFrom = panelRects[clickIndex].anchoredPosition;
        iTween.ValueTo(gameObject,
            iTween.Hash("from", curFrom, "to", from, "onupdate", "UpdateClickPanel", "time", 0.5, "oncomplete",
                "SetMiddlePanel", "oncompleteparams", clickIndex, "easetype", aniType));
    }

    /// <summary>
    /// selectedPanel still names the outgoing panel until the slide completes.
    /// </summary>
    private void UpdateSelectedPanel(Vector2 des) {
        panelRects[selectedPanel].anchoredPosition = des;
    }

    private void UpdateClickPanel(Vector2 des) {
        panelRects[clickIndex].anchoredPosition = des;
    }

    /// <summary>
    /// select or equip
    /// </summary>
    /// <param name="button"></param>
    public void OnSelctClick(Button button, bool needSound = true) {
        if (needSound) {
            AudioManager.Instance.PlayAudioEffect("button");
        }

        var panel = PanelOf(button);
        //改变之前装备的皮肤样式
        if (SelectedCommodity[panel] != null) {
            // The previous item in this panel goes back to owned but not in use.
            SelectedCommodity[panel].SetCommodityState(EachCommodity.CommodityState.Unlock);
        }

        var commodity = button.transform.parent.GetComponent<EachCommodity>();
        commodity.SetCommodityState(EachCommodity.CommodityState.Using);
        //保存当前装备的皮肤信息
        SelectedCommodity[panel] = commodity;
        // Saved chapter numbers are 1-based.
        SkinShopDataManager.Instance.SetChapterSkinID(panel + 1, commodity.SkinID);
    }

    /// <summary>
    /// The panel that holds an item's button (item, content, panel): during a tab slide
    /// selectedPanel still names the old one.
    /// </summary>
    private int PanelOf(Button button) {
        // Array.IndexOf gives -1 when the button is not under one of the panels.
        return Array.IndexOf(panels, button.transform.parent.parent.parent.gameObject);
    }

    public void OnPurchaseClick(Button button) {
        //Button的父对象便是EachCommodity，他的名字就是按钮标记数
        var index = int.Parse(button.transform.parent.name);
        var id = EachChapterSkinID[PanelOf(button)][index];
        var cost = SkinPrice[id];
        // Coins are deducted only if the total covers the cost; e.g. 80 coins against a price of
        // 100 returns false and opens ChestPanel instead.
        if (SkinShopDataManager.Instance.ConsumeCoin(cost)) {
            SkinShopDataManager.Instance.UnlockSkin(id);
            // Equips the bought skin without a second click sound.
            OnSelctClick(button, false);
            UpdateCoin(SkinShopDataManager.Instance.GetTotalCoin());
            AudioManager.Instance.PlayAudioEffect("buy");
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("sale");
            // Chapters 1-4 add a per-chapter sale event, and any other value logs only the general
            // one.
            switch (SkinChapter[id]) {
                case 1:
                    GameAnalyticsSDK.GameAnalytics.NewDesignEvent("sale_1");
                    break;
                case 2:
                    GameAnalyticsSDK.GameAnalytics.NewDesignEvent("sale_2");
                    break;
                case 3:
                    GameAnalyticsSDK.GameAnalytics.NewDesignEvent("sale_3");
                    break;
                case 4:
                    GameAnalyticsSDK.GameAnalytics.NewDesignEvent("sale_4");
                    break;
                default:
                    break;
            }
        }
        else {
            ChestPanel.SetActive(true);
            AudioManager.Instance.PlayAudioEffect("button");
        }
    }
}
