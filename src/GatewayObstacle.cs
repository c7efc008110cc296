/*
 * Forms one portal of a GateWay pair. It passes balls seen at its front edge to the parent
 * GateWay, destroys any other object that enters, and replays its gush animation when something
 * goes in or out.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GatewayObstacle : MonoBehaviour
{
    public Transform spawnPoint;
    public GameObject gush;    //控制喷出来的那一片颜色
    private EdgeCollider2D frontEdge;

    // Use this for initialization
    void Start()
    {
        gush = transform.GetChild(transform.childCount - 1).gameObject;        //就是最后的那个
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void FrontEdgeDetectBall(GameObject character)
    {
        transform.parent.GetComponent<GateWay>().TransformCharacter(character, this);
    }

    public void FrontEdgeDectectObject(GameObject GO)
    {
        Destroy(GO);
        PlayGetInAni();
    }


    public void PlayGetInAni()
    {
        if(!gush.activeSelf)
        {
            gush.SetActive(true);
        }
        // Rebind resets the Animator, so the state replays from the start even if it was already
        // playing.
        gush.GetComponent<Animator>().Rebind();
        gush.GetComponent<Animator>().Play("Ai_Delivery_Gush_blue");
    }

    public void PlayGetOutAni()
    {
        if (!gush.activeSelf)
        {
            gush.SetActive(true);
        }
        gush.GetComponent<Animator>().Rebind();
        gush.GetComponent<Animator>().Play("Ai_Delivery_Gush2_blue 1");
    }
}
