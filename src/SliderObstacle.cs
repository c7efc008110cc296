/*
 * Obstacle that rides a GameSlider track. In edit mode it keeps its registration in sync with the
 * chosen slider and snaps to the nearest track point each frame. In play mode it becomes a heavy,
 * gravity-free dynamic body whose rotation is restored every frame. Once beginMove is called,
 * FixedUpdate advances it along the track at slider.speed. getNextPosition chooses which
 * neighbouring track point comes next and reverses at the ends.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SliderObstacle : Obstacle
{
    [Space(20)]
    [Header("滑块所属轨道")]
    public GameSlider slider;

    [Header("滑块默认方向")]
    public DashedPathHelper.MoveDir moveDir;

    /// <summary>
    /// Slider seen on the last edit-mode frame; a difference means the inspector field changed and
    /// registrations must move.
    /// </summary>
    GameSlider preSlider;

    //不可操作区域
    [Space(20)]
    [Header("非操作区域")]
    public GameObject pointFlag1; // 代表管道最左端或最上端
    /// <summary>
    /// Both flags are repositioned each time getNextPosition runs, to the two candidate points it
    /// is choosing between.
    /// </summary>
    public GameObject pointFlag2; //代表管道最右端或最下端

    Quaternion rotaition;
    bool canMove = false;
    /// <summary>
    /// Track point the body is heading for; correctPosition seeds it with the snapped start point.
    /// </summary>
    Vector3 transformNextPosition;
    /// <summary>
    /// False until the first getNextPosition call, which picks a direction instead of continuing
    /// away from prePosition.
    /// </summary>
    bool isBeginMove;
    Vector3 prePosition;

	public void Start() {
        base.Start();

        if (slider != null)
        {
            // Registers in both edit and play mode, so the slider knows this obstacle either way.
            slider.addSliderObstacle(this);
        }
        if (Application.isEditor && !Application.isPlaying)
        {
            StartOnEditor();
        }
        if (Application.isPlaying) {
            // Captured once here; Update writes it back every frame so collisions cannot spin the
            // body.
            rotaition = transform.rotation;

            fix();
        }
    }

    void fix() {
        GetComponent<Collider2D>().sharedMaterial = Adjustment.instance.sliderObstaclePhysicsMaterial2D;
        GetComponent<Rigidbody2D>().sharedMaterial = Adjustment.instance.sliderObstaclePhysicsMaterial2D;
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        // With mass 9999 the dynamic body barely yields to lighter bodies yet still reports
        // collisions.
        gameObject.GetComponent<Rigidbody2D>().mass = 9999f;
        gameObject.GetComponent<Rigidbody2D>().gravityScale = 0;
    }

    void StartOnEditor()
    {
        preSlider = slider;
        correctPosition();       

        Rigidbody2D rigidbody2D = gameObject.GetComponent<Rigidbody2D>();
        if (rigidbody2D == null)
        {            
            rigidbody2D = gameObject.AddComponent<Rigidbody2D>();
        }
    }

    void Update()
    {
        base.Update();

        if (Application.isEditor && !Application.isPlaying)
        {
            UpdateOnEditor();
        }

        if (Application.isPlaying) {           
            transform.rotation = rotaition;

        }

    }

    void FixedUpdate() {
        if (canMove == false)
        {
            return;
        }

        // Example: speed 2 and fixedDeltaTime 0.02 give a step of 0.04 units.
        float distance = slider.speed * Time.fixedDeltaTime;

        Vector2 vfrom = transform.position;
        // Consumes whole segments first: with 0.04 to travel and the next point 0.03 away, the
        // body passes it and moves the remaining 0.01 toward the point after. The strict > keeps
        // the current target when the step lands exactly on it.
        while (distance - Vector2.Distance(vfrom, transformNextPosition) > 0) {
            distance -= Vector2.Distance(vfrom, transformNextPosition);
            vfrom = transformNextPosition;
            calNextPosition();
        }

        Vector2 direction = ((Vector2)transformNextPosition - vfrom).normalized;

        Vector2 newPosition = vfrom + distance * direction;
        // MovePosition moves the body through physics, so contacts on the way are still resolved.
        GetComponent<Rigidbody2D>().MovePosition(newPosition);

    }

    void calNextPosition() {
        transformNextPosition = getNextPosition(transformNextPosition);
    }

    void UpdateOnEditor()
    {
        if (preSlider != slider)
        {
            if (preSlider != null)
            {
                preSlider.delSliderObstacle(this);
            }
            if (slider != null)
            {
                slider.addSliderObstacle(this);
            }
            preSlider = slider;
        }

        correctPosition();
    }

    public void correctPosition()
    {
        if (slider != null)
        {
            Vector2 vec = Vector2.zero;
            // Points 999 or more away are never taken, so with an empty track or none nearer the
            // obstacle snaps to the origin.
            float minDis = 999;
            foreach (Vector2 v2 in slider.allPoints)
            {
                float curDis = Vector2.Distance(transform.position, v2);
                if (curDis < minDis)
                {
                    minDis = curDis;
                    vec =  v2;
                }
            }
            transform.position = vec;
            transformNextPosition = vec;
        }
    }

    public void beginMove() {
        canMove = true;
    }

    Vector3 getNextPosition(Vector3 currentPosition) {
       
        // allPoint[0] and allPoint[1] are the two candidates around the current position that the
        // rest of this method chooses between.
        Vector2[] allPoint = DashedPathHelper.getOptionalPositions(slider.allPoints.ToArray(), (Vector2)currentPosition);

        pointFlag1.transform.position = allPoint[0];
        pointFlag2.transform.position = allPoint[1];
        if (isBeginMove == false || DashedPathHelper.isOnEdge((Vector2)currentPosition, allPoint[0], allPoint[1])) {
            isBeginMove = true;           
            prePosition = currentPosition;

            Vector2 theNextPoint = Vector2.zero;
            // On a track end the first candidate is taken. Default and LeftTop both end as
            // RightBottom here, because the second test sees the first one's result.
            if (DashedPathHelper.isOnEdge((Vector2)currentPosition, allPoint[0], allPoint[1])) {
                if (moveDir == DashedPathHelper.MoveDir.Default)
                {
                    moveDir = DashedPathHelper.MoveDir.LeftTop;
                }
                if (moveDir == DashedPathHelper.MoveDir.LeftTop)
                {
                    moveDir = DashedPathHelper.MoveDir.RightBottom;
                }
                theNextPoint = allPoint[0];
            }
            else {
                theNextPoint = DashedPathHelper.decidePosition((Vector2)currentPosition, moveDir, allPoint[0], allPoint[1]);
            }
            return theNextPoint;
        }

        // Otherwise keep going the same way: if the first candidate is where the body came from,
        // take the other.
        if (Vector2.Distance(allPoint[0], prePosition) < 0.001f)
        {
            prePosition = currentPosition;
            return allPoint[1];
        }
        else
        {
            prePosition = currentPosition;
            return allPoint[0];
        }

    }
}
