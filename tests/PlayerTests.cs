/*
 * Exercises player pieces through an Arena harness that seeds a round, steers the pointer and
 * advances simulated time before the assertions read transforms, scores and live object lists.
 * Each test starts from Still, with the piece motionless under the pointer, then changes one input
 * or nearby object. Splits, merges and cuts keep the sum of the pieces' squared scales.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests
{
    /// <summary>
    /// Starts a round with the pointer held on the player, so that it stands still.
    /// </summary>
    static GameObject Still(int seed)
    {
        GameObject player = Arena.Play(seed);
        Arena.Point(player.transform.position);
        Arena.Run(0.1f);
        return player;
    }

    /// <summary>
    /// Reads only x, since the tests always set x and y to the same value.
    /// </summary>
    static float Scale(GameObject piece)
    {
        return piece.transform.localScale.x;
    }

    [Fact]
    public void PiecesFollowThePointerAtTheirSpeedInsideTheArena()
    {
        GameObject player = Still(4);
        Vector3 start = player.transform.position;
        Arena.Point(start + new Vector3(0, 5, 0));
        // Over one second the piece should move straight up and cover between 90% and 100% of
        // CalcSpeed(1), with x unchanged to three decimals.
        Arena.Run(1);

        float speed = player.GetComponent<PlayerDivide>().CalcSpeed(1);
        Assert.Equal(start.x, player.transform.position.x, 3);
        Assert.InRange(player.transform.position.y - start.y, 0.9f * speed, speed);

        // Placed just inside the top bound and aimed far beyond it, the piece may pass yMax by at
        // most one frame's step.
        player.transform.position = new Vector3(start.x, GlobalVariables.yMax - 0.1f, 0);
        Arena.Point(new Vector3(start.x, 40, 0));
        Arena.Run(0.5f);
        Assert.InRange(player.transform.position.y, GlobalVariables.yMax - 0.1f, GlobalVariables.yMax + speed * Time.deltaTime);
    }

    [Theory]
    [InlineData(100, 90)]
    [InlineData(890, 90)]
    public void OverALowerCornerButtonPiecesKeepTheirLastDirection(float x, float y)
    {
        GameObject player = Still(4);
        Vector3 start = player.transform.position;
        Arena.Point(start + new Vector3(0, 5, 0));
        Arena.Run(0.02f);
        // After 0.02 s of climbing, the pointer jumps to the given screen coordinates, yet the
        // piece must keep rising more than 0.5 units with x fixed.
        Input.mousePosition = new Vector3(x, y, 0);
        Arena.Run(0.5f);

        Assert.Equal(start.x, player.transform.position.x, 3);
        Assert.True(player.transform.position.y > start.y + 0.5f);
    }

    [Fact]
    public void SpaceSplitsAPieceIntoTwoHalvesThatBurstAway()
    {
        GameObject player = Still(5);
        Arena.Point(player.transform.position + new Vector3(0, 5, 0));
        Input.Press(KeyCode.Space);
        Arena.Run(0.04f);
        Vector3 before = player.transform.position;
        Arena.Run(0.02f);

        // A scale-1 piece splits into two pieces of sqrt(0.5) ≈ 0.707, whose areas 0.5 + 0.5 add
        // back to 1.
        float half = Mathf.Sqrt(0.5f);
        Assert.All(Arena.Live("Player").Select(Scale), s => Assert.Equal(half, s, 3));
        Assert.Equal(2, Arena.Live("Player").Length);
        // In the 0.02 s after the split, the piece must travel more than three normal frame steps
        // at its new scale.
        float normal = player.GetComponent<PlayerDivide>().CalcSpeed(half) * Time.deltaTime;
        Assert.True(Vector3.Distance(before, player.transform.position) > 3 * normal);
    }

    [Fact]
    public void SpaceDoesNotSplitAPieceOfHalfScale()
    {
        GameObject player = Still(5);
        player.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        Input.Press(KeyCode.Space);
        Arena.Run(0.1f);

        Assert.Equal(new[] { player }, Arena.Live("Player"));
        Assert.Equal(0.5f, Scale(player));
    }

    [Theory]
    [InlineData(5, 5.98)]
    [InlineData(9.5, 9.98)]
    public void EatingBaitScoresBuysASecondAndReplacesIt(float timeLeft, float expected)
    {
        GameObject player = Still(6);
        GameObject bait = Arena.Live("Bait")[0];
        bait.transform.position = player.transform.position;
        GlobalVariables.timeLeft = timeLeft;
        int score = GlobalVariables.myScore;
        // Case 5 gives 5 + 1 − 0.02 = 5.98. Case 9.5 expects 9.98, which matches the time being
        // held at 10 before the 0.02 s tick.
        Arena.Run(0.02f);

        Assert.Equal(score + 1, GlobalVariables.myScore);
        Assert.Equal(expected, GlobalVariables.timeLeft, 3);
        Assert.DoesNotContain(bait, Arena.Live("Bait"));
        // The eaten bait is replaced, so the count stays at 500, and the sound play count follows
        // the score.
        Assert.Equal(500, Arena.Live("Bait").Length);
        Assert.Equal(score + 1, player.GetComponent<AudioSource>().timesPlayed);
    }

    [Theory]
    [InlineData(0.5f, true)]
    [InlineData(1f, false)]
    public void APieceEatsOnlyASmallerEnemy(float scale, bool eaten)
    {
        GameObject player = Still(7);
        GameObject enemy = Generate.CreateEnemy(player.transform.position);
        enemy.transform.localScale = new Vector3(scale, scale, 1);
        enemy.name = "Anna";
        // A 0.5 enemy is eaten and the piece grows to sqrt(1 + 0.25) ≈ 1.118. An equal 1.0 enemy
        // survives, and the piece stays at 1.
        Arena.Run(0.06f);

        Assert.Equal(eaten, !Arena.Live("Enemy").Contains(enemy));
        Assert.Equal(eaten ? Mathf.Sqrt(1 + scale * scale) : 1, Scale(player), 3);
    }

    [Theory]
    [InlineData(1f, 8)]
    [InlineData(0.8f, 0)]
    public void ASawCutsOnlyAPlayerAboveScale08(float scale, int cut)
    {
        GameObject player = Still(8);
        player.transform.localScale = new Vector3(scale, scale, 1);
        GameObject saw = Generate.CreateSaw(player.transform.position);
        GlobalVariables.saws.Add(saw);
        // At scale 1 the saw leaves the piece at sqrt(0.5) and adds eight pieces of 0.25, areas
        // 0.5 + 8 × 0.0625 = 1. At 0.8 nothing is cut.
        Arena.Run(0.06f);

        GameObject[] pieces = Arena.Live("Player");
        Assert.Equal(cut + 1, pieces.Length);
        Assert.All(pieces.Where(p => p != player), p => Assert.Equal(0.25f, Scale(p), 3));
        Assert.Equal(cut > 0 ? Mathf.Sqrt(0.5f) : scale, Scale(player), 3);
        // A saw that cuts is removed both from the saws list and from the scene.
        Assert.Equal(cut == 0, GlobalVariables.saws.Contains(saw));
        Assert.Equal(cut == 0, ((GameObject[])Object.FindObjectsOfType(typeof(GameObject))).Contains(saw));
    }
}
