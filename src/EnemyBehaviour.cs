/*
 * Drives one computer-controlled blob on each physics step. It eases its speed boost, reacts to
 * nearby blobs by fleeing larger ones or splitting toward smaller ones, and, when it is a
 * follower, aims near its group leader. It then moves toward targetPos and is clamped to the world
 * bounds one frame later. Blobs that share a GameObject name form one group, and localScale.x is
 * used as a diameter. Splitting, saw hits and absorbing all work on areas, so a blob's total area
 * is conserved. Each blob joins the shared GlobalVariables lists in Start, and in OnDestroy it
 * leaves them and hands leadership to its group.
 */
using UnityEngine;
using System.Collections;



public class EnemyBehaviour : MonoBehaviour {

    private Vector3 targetPos;
    /// <summary>
    /// Set by SawCollide and consumed at the end of the next FixedUpdate, so several saw hits in
    /// one step cause only one SawDivide.
    /// </summary>
    private bool sawCollide = false;
    /// <summary>
    /// Cleared by Split and restored only once splitTimer drops below zero, about five seconds
    /// later.
    /// </summary>
    private bool isOK2Split = true;
    private bool isLeader = false;
    private float speed;
    private float normalSpeed;
    /// <summary>
    /// Speed boost after a split: speed is normalSpeed * (timer + 1), so timer 3 gives four times
    /// normal speed, decaying linearly to 0.
    /// </summary>
    private float timer = 0;
    /// <summary>
    /// Amount removed from timer on each step, fixed once in Start.
    /// </summary>
    private float timerSubtract = 0;
    private float splitTimer = 0;
    /// <summary>
    /// While positive, followers aim at an offset point beside the leader instead of at its exact
    /// target.
    /// </summary>
    private float reuniteTimer = 0;

    public bool IsLeader
    {
        get { return isLeader; }
        set { isLeader = value; }
    }

    void Start() {
        // Scale and name must already be set here; Generate assigns them right after Instantiate,
        // before Start runs, so spawned blobs get the right speed, label and leader registration.
        normalSpeed = CalcSpeed(transform.localScale.x);
        // Time.deltaTime is sampled only here, so the decay per step stays fixed for the blob's
        // lifetime.
        timerSubtract = Time.deltaTime * GlobalVariables.SplitTimeCoeffient;
        targetPos = SelectRandomPoint();
        gameObject.GetComponentInChildren<TextMesh>().text = gameObject.name;
        GlobalVariables.allPlayers.Add(gameObject);
        if(IsLeader && !GlobalVariables.leaders.Contains(gameObject))
        {
            GlobalVariables.leaders.Add(gameObject);
        }

    }

    void FixedUpdate() {

        //Update timers
        if (timer > timerSubtract)
            timer -= timerSubtract;
        else timer = 0;

        // reuniteTimer and splitTimer can dip slightly below zero for one step before being reset
        // to 0, and that reset of splitTimer is what allows splitting again.
        if (reuniteTimer >= 0)
            reuniteTimer -= Time.deltaTime;
        else reuniteTimer = 0;
        if (splitTimer >= 0)
            splitTimer -= Time.deltaTime;
        else
        {
            splitTimer = 0;
            isOK2Split = true;
        }
        // Example: normalSpeed 2 and timer 1.5 give speed 5.
        speed = normalSpeed * (timer + 1);

        // Runs before movement, so a flee, split or follow target chosen this step is used
        // straight away.
        Check4EnemiesFollowLeader();
        //Move in a Random direction and Check whether one of the destinations is reached in each FixedUpdate
        if (transform.position.Equals(targetPos))
        {
            // Exact equality works because Vector3.MoveTowards returns the target itself once it
            // is within one step's reach.
            targetPos = SelectRandomPoint();
        }
        else
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPos, speed * Time.deltaTime);
        }
        // A new clamping coroutine starts on every step, and each waits one frame before clamping.
        StartCoroutine("StayInBoundaries");




        //Update scores if it is leader
        if (isLeader)
        {
            // Each step starts another score coroutine that finishes 0.3 seconds later, so the
            // score table is refreshed continuously with a short lag.
            StartCoroutine("UpdateScore");
        }

        if (sawCollide)
        {
            SawDivide();
        }
        // Cleared even when no saw hit, so each hit is handled once.
        sawCollide = false;
    }


    /// <summary>
    /// Scans allPlayers once and acts on the first match only. A nearby blob of another group that
    /// is larger makes this one flee. One with less than half this blob's area makes it split
    /// toward that blob, if splitting is allowed. A leader of the same group makes a follower aim
    /// beside the leader's target, or onto it once both reunite timers have run out.
    /// </summary>
    void Check4EnemiesFollowLeader()
    {
        Vector3 dir, hisTarget;
        Transform hisTrans;
        float angle, followX, followY;
        foreach (GameObject a in GlobalVariables.allPlayers)
        {
            float dist = Vector3.Distance(transform.position, a.transform.position);
            if (!a.Equals(gameObject) && !a.name.Equals(gameObject.name)) {
                // Touch test with scales treated as diameters, plus a margin of 2: blobs of scale
                // 1 and 0.5 react within 3.5 units.
                if (dist < a.transform.localScale.x + transform.localScale.x + 2)
                {
                    dir = new Vector3(a.transform.position.x - transform.position.x, a.transform.position.y - transform.position.y, 0);
                    if (a.transform.localScale.x > transform.localScale.x)
                    {
                        // Flee to the point twice the offset from this blob to the other, away
                        // from it.
                        targetPos = transform.position - 2 * dir;
                        break;
                    }
                    else if (a.transform.localScale.x * a.transform.localScale.x * 2 < (transform.localScale.x * transform.localScale.x) && (isOK2Split))
                    {
                        // The split happens when the other blob's area is under half of this
                        // one's: with own scale 1, other scale 0.6 gives 0.72 < 1 and it splits,
                        // while 0.75 gives 1.125 and it does not. The target a.position + dir lies
                        // beyond the other blob, at twice the offset from this one.
                        Split(a.transform.position + dir);
                        break;
                    }
                
                }
            }
            else if(!IsLeader && a.tag.Equals("Enemy") && a.gameObject.name.Equals(gameObject.name) && a.GetComponent<EnemyBehaviour>().IsLeader )
            {
                // This branch never matches the blob itself: a leader fails !IsLeader, and a
                // follower fails the leader check on its own component.
                hisTarget = a.GetComponent<EnemyBehaviour>().targetPos;
                hisTrans = a.GetComponent<EnemyBehaviour>().transform;
                // Vector3.Angle returns degrees, converted to the radians that Mathf.Sin and Mathf.Cos take.
                angle = Vector3.Angle(hisTarget, new Vector3(1, 0, 0)) * Mathf.Deg2Rad;
                // The angle is measured between the x axis and the leader's target, taken as a
                // vector from the world origin. Example: target (0,5,0) gives 90 degrees, so sin
                // is 1 and cos is 0; with own scale 0.5 and leader scale 1, the follow point is
                // (2, 5, 0).
                followX = hisTarget.x + (2 * transform.localScale.x + hisTrans.localScale.x) * Mathf.Sin(angle);
                followY = hisTarget.y + (2 * transform.localScale.y + hisTrans.localScale.y) * Mathf.Cos(angle);
                targetPos = new Vector3(followX, followY,0);
                // Both timers must have run out; the leader's reuniteTimer is set when it splits
                // or is hit by a saw.
                if (reuniteTimer <= 0 && a.GetComponent<EnemyBehaviour>().reuniteTimer <= 0)
                {
                    // Followers then share the leader's exact target; blobs with the same name
                    // never absorb each other in OnCollisionStay2D.
                    targetPos = hisTarget;
                }

                // An out-of-bounds follow point gives the leader a new random target; the follower
                // keeps its point for this step, and StayInBoundaries clamps its position.
                if ((targetPos.x < GlobalVariables.xMin || targetPos.x > GlobalVariables.xMax) || (targetPos.y < GlobalVariables.yMin || targetPos.y > GlobalVariables.yMax))
                {
                    a.GetComponent<EnemyBehaviour>().targetPos = SelectRandomPoint();

                }
                break;
            }
        } 

    }

    /// <summary>
    /// A group's score is the sum of its members' squared scales times 100, rounded up: two members
    /// of scale 0.5 give 0.5, so a score of 50.
    /// </summary>
    IEnumerator UpdateScore() {
        yield return new WaitForSeconds(0.3f);
        float totalsize = 0;
        foreach (GameObject a in GlobalVariables.allPlayers)
        {
            if(a.gameObject.name.Equals(gameObject.name))
            {
                totalsize = totalsize + a.transform.localScale.x * a.transform.localScale.x;
            }
        }
        int score = Mathf.CeilToInt(totalsize * 100f);
        if(GlobalVariables.allScores.ContainsKey(gameObject.name))
        {
            // Hashtable.Add throws on an existing key, so the old entry is removed first.
            GlobalVariables.allScores.Remove(gameObject.name);
        }
        GlobalVariables.allScores.Add(gameObject.name, score);
    }

    /// <summary>
    /// Halves this blob's area and spawns a sibling of the same size, so the group's total area is
    /// kept: scale 2 becomes about 1.414 for both. Both blobs wait five seconds before they can
    /// split again, and this one also gets a speed boost and a reunite delay and heads to tp.
    /// </summary>
    void Split(Vector3 tp) {
        float curRadius = gameObject.transform.localScale.x / 2;
        float radius = Mathf.Sqrt((curRadius * curRadius) / 2.0f);
        Vector3 scale = new Vector3(radius * 2, radius * 2, 1);
        gameObject.transform.localScale = scale;
        // The boost grows with the new size, so scale 1.414 gives a timer of about 4.24; below
        // scale 1 the timer is the full SplitTimeInterval.
        timer = GlobalVariables.SplitTimeInterval * transform.localScale.x;
        if (transform.localScale.x < 1)
        {
            timer = GlobalVariables.SplitTimeInterval;
        }
        targetPos = tp;

        //Add new player
        GameObject f = Generate.CreateEnemy(transform.position);
        // The sibling's scale and name are set before its Start runs, so its speed and label match
        // this blob. It is not a leader, and its reuniteTimer stays 0.
        f.transform.localScale = scale;
        f.GetComponent<SpriteRenderer>().color = gameObject.GetComponent<SpriteRenderer>().color;
        f.GetComponent<EnemyBehaviour>().splitTimer = 5;
        f.GetComponent<EnemyBehaviour>().isOK2Split = false;
        f.name = gameObject.name;
        reuniteTimer = GlobalVariables.ReuniteInterval;
        // The shared interval drifts by up to half a second either way on each split, which
        // affects the later reunite delays of every blob.
        GlobalVariables.reuniteInterval += Random.value - 0.5f;
        splitTimer = 5;
        normalSpeed = CalcSpeed(radius * 2);
        isOK2Split = false;
        
    }

    /*
     * Player's Position in Boundaries
     */
    IEnumerator StayInBoundaries()
    {
        // Waits one frame before clamping, and z is forced to 0.
        yield return null;
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, GlobalVariables.xMin, GlobalVariables.xMax)
                                       , Mathf.Clamp(transform.position.y, GlobalVariables.yMin, GlobalVariables.yMax)
                                       , 0);
    }

    /// <summary>
    /// Halves this blob's area, then spawns shards into the same group. The shard count is the new
    /// area divided by the area of a PlayerInitialRadius blob, and each shard has half that radius.
    /// When the count exceeds 4, exactly 4 shards are made, together holding the area removed.
    /// Example: scale 1 gives a new radius of about 0.354 and a count of 50, so 4 shards of radius
    /// about 0.177; scale 0.3 gives a count of 4 and four shards of radius 0.025.
    /// </summary>
    void SawDivide()
    {
        float curRadius = gameObject.transform.localScale.x / 2;
        float newRadius;
        newRadius = Mathf.Sqrt((curRadius * curRadius) / 2.0f);
        Vector3 scale = new Vector3(newRadius * 2, newRadius * 2, 1);
        gameObject.transform.localScale = scale;
        normalSpeed = CalcSpeed(newRadius * 2);

        int fragments = Mathf.FloorToInt((newRadius * newRadius) / (GlobalVariables.PlayerInitialRadius * GlobalVariables.PlayerInitialRadius));
        
        float fragmentRadius = GlobalVariables.PlayerInitialRadius / 2f;

        if(fragments > 4)
        {
            
            fragmentRadius = Mathf.Sqrt(((newRadius * newRadius) / 4));
            fragments = 4;
        }
        Vector3 scale2 = new Vector3(fragmentRadius * 2, fragmentRadius * 2, 1);

        for (int i = 0; i < fragments; i++)
        {
            GameObject f = Generate.CreateEnemy(gameObject.transform.position);
            f.transform.localScale = scale2;
            f.GetComponent<SpriteRenderer>().color = gameObject.GetComponent<SpriteRenderer>().color;
            f.name = gameObject.name;
            // This blob and every shard get a reunite delay, and shards are not leaders.
            f.GetComponent<EnemyBehaviour>().reuniteTimer = GlobalVariables.ReuniteInterval;
        }
        reuniteTimer = GlobalVariables.ReuniteInterval;

    }

    /// <summary>
    /// Only a strictly larger blob absorbs a touching blob of another group, player or enemy.
    /// </summary>
    void OnCollisionStay2D(Collision2D col)
    {
        GameObject other = col.gameObject;
        if ((other.tag.Equals("Player") || other.tag.Equals("Enemy")) && !other.name.Equals(gameObject.name)
            && transform.localScale.x > other.transform.localScale.x)
        {
            Destroy(other);
            // Destroy takes effect at the end of the frame, so the eaten blob's scale can still be
            // read here.
            increaseScale(transform.localScale.x / 2, other.transform.localScale.x / 2);
        }
    }

    /// <summary>
    /// Adds the two areas: radii 0.3 and 0.4 give 0.5, so scale 1.0, and the speed drops to match
    /// the larger size.
    /// </summary>
    void increaseScale(float initialRadius, float eatRadius)
    {

        float r = Mathf.Sqrt(eatRadius * eatRadius + initialRadius * initialRadius);
        gameObject.transform.localScale = new Vector3(r*2, r*2, 1);
        normalSpeed = CalcSpeed(r*2);
    }

    /*
     * Randomly select a point inside the boundaries
     */
    Vector3 SelectRandomPoint()
    {
        // Returns x in [-xMax, xMax] and y in [-yMax, yMax], at z 0.
        return new Vector3(2 * GlobalVariables.xMax * (Random.value - 0.5f),
                           2 * GlobalVariables.yMax * (Random.value - 0.5f),
                           0);

    }

    public float CalcSpeed(float d)
    {
        float s = GlobalVariables.PlayerInitialSpeed;
        // Speed falls with the square root of the diameter: d 0.1 gives the full initial speed and
        // d 0.4 gives half of it; d 0 yields infinity.
        return s * Mathf.Sqrt(0.1f / d);
    }

    public void SawCollide()
    {
        // Only sets the flag; the split happens in the next FixedUpdate.
        sawCollide = true;
    }

    /// <summary>
    /// Removing the blob here keeps later scans of allPlayers from reaching it.
    /// </summary>
    void OnDestroy()
    {
        GlobalVariables.allPlayers.Remove(gameObject);
        if(isLeader)
        {
            GlobalVariables.leaders.Remove(gameObject);
            foreach (GameObject a in GlobalVariables.allPlayers)
            {
                if (a.name.Equals(gameObject.name))
                {
                    // Every remaining member of the group is promoted, not just one, so the group
                    // may have several leaders afterwards.
                    a.GetComponent<EnemyBehaviour>().IsLeader = true;
                    if (!GlobalVariables.leaders.Contains(a))
                    {
                        GlobalVariables.leaders.Add(a);
                    }
                }
            }
        }
    }
}
