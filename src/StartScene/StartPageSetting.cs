/*
 * Holds Inspector references to start-page buttons and objects plus a star-count value; Start has
 * an empty body.
 */
using UnityEngine;
using UnityEngine.UI;


namespace StartScene
{
    public class StartPageSetting : MonoBehaviour
    {
        public Button DCBtn;
        public Button ChestBtn;
        public GameObject Circle;
        public GameObject LockImg;
        private int DCUnlockStarCount = 30;

        void Start()
        {
        }
    }
}
