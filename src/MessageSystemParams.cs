/*
 * Keys for status values passed through the message system for the rating popup and the
 * chapter-jump popups.
 */
using UnityEngine;

public class MessageSystemParams
{
    public const string RATING_POPUP_STATUS = "MessageSystemParams-RatingPopupStatus";

    public const string GO_2nd_CHAPTER_POPUP_STATUS = "MessageSystemParams-Go2ndChapterPopupStatus";

    public const string GO_4th_CHAPTER_POPUP_STATUS = "MessageSystemParams-Go4thChapterPopupStatus";
}
