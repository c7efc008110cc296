/*
 * Trigger on the front edge of a gateway. It reports each Character-tagged body to the parent
 * GatewayObstacle once per pass, using a TransferObject flag on the body that is raised on report
 * and lowered on exit. Line and YellowObstacle objects are reported on every entry.
 */
using UnityEngine;

public class FrontEdge : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        #region 传送门前沿检测

        switch (collision.tag)
        {
            // 球及球围绕球转圈的物体
            case "Character":
                // 如果碰撞物体身上没有传送门物体转送脚本，即第一次碰前沿，就增加一个TransferObject脚本，并把变量“IsTransfering”设为true
                if (collision.gameObject.GetComponent<TransferObject>() == null)
                {
                    // A body entering with no TransferObject gets one with the flag already
                    // raised, so the stay check does not report it a second time.
                    collision.gameObject.AddComponent<TransferObject>().IsTransfering = true;
                    transform.parent.GetComponent<GatewayObstacle>().FrontEdgeDetectBall(collision.gameObject);
                }
                // 如果碰撞物体的变量“IsTransfering”为false则第一次检测到，设为true
                else if (!collision.gameObject.GetComponent<TransferObject>().IsTransfering)
                {
                    // Only a lowered flag leads here; a body whose flag is still raised was
                    // already reported, and nothing happens.
                    collision.gameObject.GetComponent<TransferObject>().IsTransfering = true;
                    transform.parent.GetComponent<GatewayObstacle>().FrontEdgeDetectBall(collision.gameObject);
                }

                break;
            case "Line":
            case "YellowObstacle":
                transform.parent.GetComponent<GatewayObstacle>().FrontEdgeDectectObject(collision.gameObject);
                break;
            default:
                break;
        }

        #endregion
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        // This covers a body whose flag was lowered while it stayed inside the trigger: it is
        // reported once more and the flag is raised again.
        if (other.tag == "Character" && !other.gameObject.GetComponent<TransferObject>().IsTransfering)
        {
            transform.parent.GetComponent<GatewayObstacle>().FrontEdgeDetectBall(other.gameObject);
            other.gameObject.GetComponent<TransferObject>().IsTransfering = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Character")
        {
            if (collision.gameObject.GetComponent<TransferObject>() == null)
            {
                // Exit always leaves a lowered flag, adding the component if it is missing, so the
                // next entry reports the body again.
                collision.gameObject.AddComponent<TransferObject>().IsTransfering = false;
            }
            else
            {
                collision.gameObject.GetComponent<TransferObject>().IsTransfering = false;
            }
        }
    }
}
