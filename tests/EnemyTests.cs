/*
 * Checks the enemies of the Main scene through the stub loop, one step per 0.02 s. Two tests play
 * a round and wait for the timed spawns of enemy pairs and obstacles. The rest use EmptyArena, a
 * seeded scene without a round whose player and leader lists are emptied, and place enemies with
 * Blob. Blobs that share a name form one group, which Group finds among the live Enemy objects,
 * and Target reads a blob's private targetPos by reflection.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    /// <summary>
    /// Main with bait and no round: only the blobs a test places.
    /// </summary>
    static void EmptyArena()
    {
        Arena.Load(9);
        GlobalVariables.allPlayers.Clear();
        GlobalVariables.leaders.Clear();
    }

    static GameObject Blob(string name, float x, float y, float scale, bool leader = true)
    {
        GameObject blob = Generate.CreateEnemy(new Vector3(x, y, 0));
        blob.name = name;
        blob.transform.localScale = new Vector3(scale, scale, 1);
        blob.GetComponent<EnemyBehaviour>().IsLeader = leader;
        return blob;
    }

    static Vector3 Target(GameObject blob)
    {
        // The field is looked up by name at run time, so renaming targetPos in EnemyBehaviour
        // breaks these tests only when they run.
        return (Vector3)typeof(EnemyBehaviour).GetField("targetPos", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(blob.GetComponent<EnemyBehaviour>());
    }

    static GameObject[] Group(string name)
    {
        return Arena.Live("Enemy").Where(e => e.name == name).ToArray();
    }

    [Fact]
    public void EnemiesComeInPairsOfNamedColouredLeadersAwayFromThePlayer()
    {
        GameObject player = Arena.Play(10);
        Arena.Point(player.transform.position);
        // Play schedules enemy pairs every 3 s, so the first pair is due 150 steps after Play,
        // inside this cap of 200 steps.
        for (int i = 0; i < 200 && Arena.Live("Enemy").Length == 0; i++)
        {
            Arena.Run(0.02f);
        }

        GameObject[] enemies = Arena.Live("Enemy");
        Assert.Equal(2, enemies.Length);
        foreach (GameObject e in enemies)
        {
            Assert.True(e.GetComponent<EnemyBehaviour>().IsLeader);
            Assert.Contains(e.name, Names.names);
            Assert.NotEqual(new Color(), e.GetComponent<SpriteRenderer>().color);
            Assert.InRange(e.transform.localScale.x, 0.25f + 0.3f, 2 + 0.3f);
            Assert.True(Vector3.Distance(e.transform.position, player.transform.position) >= GlobalVariables.camOrthSize);
        }
        // The loop starts a new behaviour only at the beginning of a step, so the leader list and
        // name labels are checked one step later.
        Arena.Run(0.02f);
        Assert.Equal(enemies, GlobalVariables.leaders.Cast<GameObject>());
        Assert.All(enemies, e => Assert.Equal(e.name, e.GetComponent<TextMesh>().text));
    }

    [Fact]
    public void ObstaclesFillUpToTheirMaximaAwayFromThePlayer()
    {
        GameObject player = Arena.Play(11);
        Arena.Run(0.06f);

        Assert.Equal(GlobalVariables.maxSawCount, GlobalVariables.saws.Count);
        Assert.Equal(GlobalVariables.maxBombCount, GlobalVariables.bombs.Count);
        GameObject[] all = (GameObject[])Object.FindObjectsOfType(typeof(GameObject));
        GameObject[] obstacles = all.Where(o => o.GetComponent<SawScript>() != null || o.name == "Bomb(Clone)").ToArray();
        Assert.Equal(GlobalVariables.maxSawCount + GlobalVariables.maxBombCount, obstacles.Length);
        Assert.All(obstacles, o => Assert.True(Vector3.Distance(o.transform.position, player.transform.position) >= GlobalVariables.camOrthSize));
    }

    [Fact]
    public void ABlobFleesABiggerOneAndStaysInTheArena()
    {
        EmptyArena();
        // Each small blob has a blob of scale 1.3 placed 1.5 units to its right, so both are
        // expected to flee toward negative x. Clara starts near the left edge and, after 15 steps,
        // must sit exactly on GlobalVariables.xMin.
        GameObject middle = Blob("Anna", -10, 5, 1);
        Blob("Ben", -8.5f, 5, 1.3f);
        GameObject edge = Blob("Clara", -24.9f, -5, 1);
        Blob("David", -23.4f, -5, 1.3f);
        Arena.Run(0.3f);

        Assert.True(middle.transform.position.x < -10);
        Assert.Equal(GlobalVariables.xMin, edge.transform.position.x);
    }

    [Fact]
    public void ABlobSplitsAtAMuchSmallerOne()
    {
        EmptyArena();
        GameObject emma = Blob("Emma", 0, 0, 2);
        Blob("Felix", 0, 3, 0.5f);
        Blob("Nora", 0, -10, 2, false);
        Blob("Otto", 3, -10, 0.5f);
        Arena.Run(0.06f);

        Assert.Equal(2, Group("Emma").Length);
        // A split keeps the area: 2 * 2 = 4 becomes two blobs of area 2, so each has scale
        // sqrt(2), about 1.414.
        Assert.All(Group("Emma"), e => Assert.Equal(Mathf.Sqrt(2), e.transform.localScale.x, 3));
        // Until the leader may reunite, its twin heads for a point beside the leader's target (0, 6):
        // the target lies 90 degrees from the x axis, so the point is 2 * 1.414 + 1.414 to its right.
        GameObject twin = Group("Emma").Single(e => e != emma);
        Assert.Equal(new Vector3(0, 6, 0), Target(emma));
        Assert.Equal(3 * Mathf.Sqrt(2), Target(twin).x, 3);
        Assert.Equal(6, Target(twin).y, 3);
        // The twin of a follower waits out its split timer too.
        Assert.Equal(2, Group("Nora").Length);
    }

    [Fact]
    public void AGroupFollowsItsLeaderScoresAndLeadsOnWithoutIt()
    {
        EmptyArena();
        GameObject leader = Blob("Grace", 0, 0, 1);
        GameObject follower = Blob("Grace", 6, 6, 0.5f, false);
        GameObject other = Blob("Grace", -6, 6, 0.5f, false);
        Vector3 start = leader.transform.position;
        Arena.Run(0.4f);

        Assert.NotEqual(start, leader.transform.position);
        Assert.Equal(Target(leader), Target(follower));
        Assert.Equal(150, GlobalVariables.allScores["Grace"]);

        // Destroy only marks the leader. The next step removes it and sends OnDestroy, after which
        // both followers are expected in leaders in creation order, with the first as leader.
        Object.Destroy(leader);
        Arena.Run(0.02f);
        Assert.Equal(new[] { follower, other }, GlobalVariables.leaders.Cast<GameObject>());
        Assert.True(follower.GetComponent<EnemyBehaviour>().IsLeader);
    }

    [Fact]
    public void ABiggerBlobEatsOnlyASmallerForeignOne()
    {
        EmptyArena();
        // Each pair starts 0.3 apart, which is less than the touch distance (1 + 0.8) / 2 = 0.9,
        // so both pairs are in contact from the first step.
        GameObject eater = Blob("Henry", 10, -10, 1);
        GameObject eaten = Blob("Iris", 10.3f, -10, 0.8f);
        GameObject kin = Blob("Jack", -10, -10, 1);
        GameObject kinsman = Blob("Jack", -10.3f, -10, 0.8f, false);
        Arena.Run(0.06f);

        Assert.DoesNotContain(eaten, Arena.Live("Enemy"));
        // Eating adds the areas: 1 + 0.64 = 1.64, so the eater's scale becomes sqrt(1.64), about
        // 1.281.
        Assert.Equal(Mathf.Sqrt(1 + 0.8f * 0.8f), eater.transform.localScale.x, 3);
        Assert.Contains(kinsman, Arena.Live("Enemy"));
        Assert.Equal(1, kin.transform.localScale.x);
    }

    [Fact]
    public void ABiggerEnemyThatEatsThePlayerEndsTheRound()
    {
        GameObject player = Arena.Play(12);
        Arena.Point(player.transform.position);
        // Leo has scale 1.4 and starts 0.3 to the player's right, so the two overlap whatever the
        // player's size.
        Blob("Leo", player.transform.position.x + 0.3f, player.transform.position.y, 1.4f);
        Arena.Run(0.06f);

        Assert.False(GlobalVariables.isGameRunning);
        Assert.DoesNotContain(player, Arena.Live("Player"));
    }

    [Theory]
    [InlineData(1f, 4)]
    [InlineData(0.8f, 0)]
    public void ASawHalvesAnEnemyAboveScale08IntoSameNamedFragments(float scale, int fragments)
    {
        EmptyArena();
        GameObject enemy = Blob("Kate", 0, 0, scale);
        GameObject saw = Generate.CreateSaw(new Vector3());
        GlobalVariables.saws.Add(saw);
        Arena.Run(0.06f);

        Assert.Equal(fragments + 1, Group("Kate").Length);
        // A cut at scale 1 leaves the blob half its area, scale sqrt(0.5) or about 0.707. It also
        // makes four fragments of scale sqrt(0.5) / 2, about 0.354, each of area 0.125, so 0.5 + 4
        // * 0.125 keeps the total area at 1.
        Assert.All(Group("Kate").Where(e => e != enemy), e => Assert.Equal(Mathf.Sqrt(0.5f) / 2, e.transform.localScale.x, 3));
        Assert.Equal(fragments > 0 ? Mathf.Sqrt(0.5f) : scale, enemy.transform.localScale.x, 3);
        // The saw is expected to leave GlobalVariables.saws only when it cuts.
        Assert.Equal(fragments == 0, GlobalVariables.saws.Contains(saw));
    }
}
