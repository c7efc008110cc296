/*
 * Lays out and fills the six prize slots of a wheel. Awake takes the first six children as slots
 * and spaces slots 1-5 around the center in 60-degree steps from slot 0. SetContent and ActiveMask
 * then address slots by 1-based index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TurnTable : MonoBehaviour
{
    public GameObject[] Contents;
    public Sprite[] faces;
    /// <summary>
    /// Maps skin ID to chapter, which picks the face sprite for skin prizes.
    /// </summary>
    public Dictionary<string, int> SkinChapter;
    void Awake()
    {
        Contents=new GameObject[6];
        for (var i = 0; i < 6; i++)
        {
            Contents[i]=transform.GetChild(i).gameObject;
        }
        InitChildPos();
        var read = new ReadShopTable("line_physics/CSV/shop");
        SkinChapter = read.SkinChapter;
    }
    
    private void InitChildPos()
    {
        // Slot 0's y serves as the radius, so slot 0 is expected straight above the center: at (0,
        // 200) the angle is 90, and slot 1 lands at 30 degrees, about (173.2, 100), turned -60
        // degrees.
        var yAxis = Contents[0].GetComponent<RectTransform>().anchoredPosition.y;
        var angle = Mathf.Atan2(
                        Contents[0].GetComponent<RectTransform>().anchoredPosition.y,
                        Contents[0].GetComponent<RectTransform>().anchoredPosition.x) * Mathf.Rad2Deg;
        for (var i = 1; i <= 5; i++)
        {
            var rect = Contents[i].GetComponent<RectTransform>();
            var curAngle = angle - i * 60;
            var xAxis = yAxis * Mathf.Cos(curAngle * Mathf.Deg2Rad);
            var yAxis2 = yAxis * Mathf.Sin(curAngle * Mathf.Deg2Rad);
            rect.anchoredPosition = new Vector2(xAxis,yAxis2);
            rect.eulerAngles = new Vector3(0,0,-60*i);
        }
    }

    public void SetContent(int index, Prize prize)
    {
        var tmpObj = Contents[index - 1].transform.GetChild(0).gameObject;
        var tmpTxt = Contents[index - 1].transform.GetChild(1).gameObject;
        // Coin prizes show only the text, e.g. +50; skin prizes show the chapter's face with the
        // hat on top; other types leave the slot unchanged.
        switch (prize.type)
        {
            case AwardType.Coin:
                tmpObj.SetActive(false);
                tmpTxt.SetActive(true);
                tmpTxt.GetComponent<Text>().text ="+"+ prize.content;
                break;
            case AwardType.Skin:
                tmpObj.SetActive(true);
                tmpTxt.SetActive(false);
                var chapter = SkinChapter[prize.content];
                var sprite = faces[chapter - 1];
                tmpObj.GetComponent<Image>().sprite = sprite;
                var skin = tmpObj.transform.GetChild(0).gameObject;
                skin.GetComponent<Image>().sprite =
                    Resources.Load<Sprite>("line_physics/hats/" + prize.content);
                // Chapter 3 hats are scaled to 1.2 times the face size.
                if (chapter == 3)
                {
                    var size = tmpObj.GetComponent<RectTransform>().sizeDelta;
                    skin.GetComponent<RectTransform>().sizeDelta = 1.2f * size;
                }
                break;
        }
    }
    /// <summary>
    /// 点击停下时高亮对应位置
    /// </summary>
    /// <param name="index">高亮下标从1开始</param>
    public void ActiveMask(int index)
    {
        // Child 2 is the highlight, and nothing here turns it off again.
        var tmpMask = Contents[index - 1].transform.GetChild(2).gameObject;
        tmpMask.SetActive(true);
    }
    
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
}
