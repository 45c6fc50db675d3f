/*
 * Plays the game's scene headlessly and checks its behaviour through xUnit, one scenario per test.
 * The game keeps shared static state (GameManager.MainPlayer, singletons such as
 * AiHandler.Instance and ChallangesHandler.instance, and PlayerPrefs), so parallel runs are turned
 * off. The constructor rebuilds that state before every test. Each test then steps the game with
 * Host.Frame or Host.Run and asserts on positions, scores, colliders and saved prefs. Rival and
 * Feed are helpers that place a still rival or spawn feed at the player and run one frame so the
 * first contacts happen.
 */
using System.Linq;
using Creature;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the example's scene from a fresh start with empty PlayerPrefs.
/// </summary>
public class GameTests
{
    /// <summary>
    /// This is read again on every access, so after Arena.Load inside a test it names the new
    /// player, not the old one.
    /// </summary>
    static PlayerType2 player => GameManager.MainPlayer;

    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        // A fixed seed makes every Random.Range sequence repeat from run to run, so spawns, names
        // and retry counts are the same each time.
        Random.InitState(1);
        Arena.Load();
    }

    // A rival of the given scale, held still at a point; its Start and first contacts have run.
    static AIPlayer Rival(Vector3 at, float scale)
    {
        var rival = Object.Instantiate(Arena.Rival).GetComponent<AIPlayer>();
        rival.isActive = false;
        rival.transform.position = at;
        rival.transform.localScale = Vector3.one * scale;
        Host.Frame();
        return rival;
    }

    static void Feed(int count)
    {
        FeedGenerator.Instance.GenerateFeedIn(count, player.transform.position);
        Host.Frame();
    }

    [Fact]
    public void Start_hands_the_player_and_arena_to_the_scripts_and_runs_the_loop()
    {
        Host.Run(0.5f);
        Assert.Equal("Player", player.tag);
        // The expected order is 25, -25, 25, -25, so the arena spans -25 to 25 on both axes.
        Assert.Equal(new float[] { 25, -25, 25, -25 }, GameManager.bounderies);
        // The label reads "You: " followed by the score, which starts at 100.
        Assert.Equal("You: 100", player.myName.text);
        // A negative y shows the loop has already been moving the player during the half second.
        Assert.True(player.transform.position.y < 0);
    }

    [Fact]
    public void The_camera_eases_to_10_units_behind_the_player()
    {
        Host.Run(5);
        var camera = Object.FindObjectsOfType<CamFollow>().Single().transform;
        // Vector3.back * 10 is (0, 0, -10), and the camera must be within 0.1 units of that offset
        // from the player.
        Assert.True((camera.position - (player.transform.position + Vector3.back * 10)).magnitude < 0.1f);
    }

    [Fact]
    public void A_wave_of_rivals_spawns_with_skins_scores_sizes_and_names()
    {
        // Removing all feed first stops rivals from eating during the run, which would change the
        // scores and sizes checked below.
        foreach (var feed in Object.FindObjectsOfType<Coin>())
            Object.Destroy(feed.gameObject);
        // At 7.5 s the wave is up, but the 8 second chase has not started yet.
        Host.Run(7.5f);
        Assert.Equal(25, AiHandler.Instance.ais.Count);
        Assert.All(AiHandler.Instance.ais, ai =>
        {
            Assert.NotNull(ai._body.sprite);
            Assert.InRange(ai.score, 1000, 1499);
            // Size is score / 1000, so a score of 1234 gives a size of 1.234.
            Assert.Equal(ai.score / 1000f, ai.size);
            Assert.InRange(ai._name.Length, 1, 5);
            Assert.Equal(ai._name + ": " + ai.score, ai.myName.text);
        });
    }

    [Fact]
    public void A_spawn_point_whose_ray_hits_an_opponent_is_picked_again()
    {
        var wall = new GameObject("Wall") { tag = "Opponent" };
        // The box is 25 wide and 52 tall, centred at x = -12.5. It covers x from -25 to 0 and y
        // from -26 to 26, which is the whole left half of the arena.
        wall.AddComponent<BoxCollider2D>().size = new Vector3(25, 52);
        wall.transform.position = new Vector3(-12.5f, 0);
        Host.Run(7.5f);
        Assert.Equal(25, AiHandler.Instance.ais.Count);
        // Every spawn ray into the left half hits the Opponent-tagged wall and is redrawn, so
        // every rival ends up at x > 0.
        Assert.All(AiHandler.Instance.ais, ai => Assert.True(ai.transform.position.x > 0));
    }

    [Fact]
    public void A_killed_rival_dies_drops_feed_and_is_replaced_in_its_slot()
    {
        Host.Run(7.5f);
        var ais = AiHandler.Instance.ais;
        var victim = ais[0];
        var at = victim.transform.position;
        victim.GetKilled();
        // GetKilled makes the rival inactive at once, and the object itself is destroyed later.
        Assert.False(victim.isActive);
        Host.Run(0.35f);
        Assert.True(victim == null);
        // The dropped feed must lie within 1 unit of where the victim stood.
        Assert.Contains(Object.FindObjectsOfType<Coin>(), c => (c.transform.position - at).magnitude < 1);
        Host.Run(1);
        // Unity's bool conversion on Object makes this fail for a destroyed entry, so slot 0 must
        // hold a live, different rival.
        Assert.True(ais[0] && ais[0] != victim);
        Assert.Equal(25, ais.Count);
    }

    [Fact]
    public void Every_8_seconds_rivals_chase_the_player()
    {
        // A rival counts as chasing when its Direction equals the unit vector from the player to
        // it. Creatures move against their Direction, so this carries it toward the player.
        bool chasing(AIPlayer ai) => (ai.Direction - (ai.transform.position - player.transform.position).normalized).magnitude < 0.001f;
        Host.Run(7.9f);
        Assert.DoesNotContain(AiHandler.Instance.ais, chasing);
        Host.Run(0.2f);
        Assert.Contains(AiHandler.Instance.ais, chasing);
    }

    [Fact]
    public void DestroyAllAIs_deactivates_every_rival()
    {
        Host.Run(7.5f);
        AiHandler.Instance.DestroyAllAIs();
        // FindObjectsOfType finds no rivals, yet the list still holds all of them, each with its
        // GameObject inactive.
        Assert.Empty(Object.FindObjectsOfType<AIPlayer>());
        Assert.All(AiHandler.Instance.ais, ai => Assert.False(ai.gameObject.activeSelf));
    }

    [Fact]
    public void The_dummy_handler_spawns_dummies_under_itself()
    {
        // The template is a dummy creature tagged Opponent. Arena.Set puts it in the handler's Ai
        // field before the first frame runs.
        var template = Host.Prefab(Arena.Creature<AIPlayer_Dummy>("Dummy", "Opponent").gameObject);
        var handler = new GameObject("Dummies").AddComponent<AiHandler_Dummy>();
        Arena.Set(handler, "Ai", template);
        handler.skins = AiHandler.Instance.skins;
        handler.totalToCreate = 3;
        Host.Run(2);
        Assert.Equal(3, handler.ais.Count);
        Assert.All(handler.ais, dummy =>
        {
            Assert.Same(handler.transform, dummy.transform.parent);
            Assert.NotNull(dummy._body.sprite);
            Assert.InRange(dummy.score, 1000, 1499);
            Assert.InRange(dummy._name.Length, 1, 5);
        });
    }

    [Fact]
    public void A_creature_moves_against_its_direction_inside_the_arena_and_eases_its_scale()
    {
        // The first frame runs Start, so the values set below are not overwritten afterwards.
        Host.Frame();
        var label = player.myName.transform.parent;
        player.transform.position = Vector3.zero;
        player.Direction = Vector3.right;
        player.size = 2;
        // (0, 0, 1, 0) turns the label half a turn about z. Its w of 1 after a frame shows it is
        // reset to identity.
        label.rotation = new Quaternion(0, 0, 1, 0);
        Host.Frame();
        // The player is moved against Direction.right by one step of its speed, 0.2, so x goes
        // from 0 to -0.2 (to 4 decimal places).
        Assert.Equal(-0.2f, player.transform.position.x, 4);
        // The scale heads toward size 2 but stays strictly between 1 and 2 after one frame, so it
        // eases rather than jumps.
        Assert.InRange(player.transform.localScale.x, 1.01f, 1.99f);
        Assert.Equal(1, label.rotation.w);
        player.StartCoroutine(player.ReverseActive());
        Host.Frame();
        // Under ReverseActive the next step goes along Direction, bringing x from -0.2 back to 0.
        Assert.Equal(0, player.transform.position.x, 4);
        Host.Run(5);
        // After 5 s of walking left, the player rests exactly at the left bound, -25.
        Assert.Equal(-25, player.transform.position.x);
        player.ChangeDirectionRev();
        Assert.Equal(1, player.Direction.y);
    }

    [Fact]
    public void Eating_feed_pulls_it_in_grows_on_the_10th_and_plays_the_eating_clip()
    {
        Host.Frame();
        player.isActive = false;
        // Taking a snapshot first lets the test single out the ten new feed from feed already in
        // the scene.
        var before = Object.FindObjectsOfType<Coin>();
        FeedGenerator.Instance.GenerateFeedIn(10, player.transform.position);
        var feed = Object.FindObjectsOfType<Coin>().Except(before).ToList();
        Host.Run(0.5f);
        // Unity's bool conversion on each feed is false once it is destroyed, so all ten must have
        // been eaten.
        Assert.DoesNotContain(feed, f => f);
        // Ten feed take the score from 100 to 130, the size from 1 to 1.15 and the speed from 0.2
        // to 0.13.
        Assert.Equal(130, player.score);
        Assert.Equal(1.15f, player.size, 4);
        Assert.Equal(0.13f, player.speed, 4);
        Assert.Equal("You: 130", player.myName.text);
        Assert.Equal("eat", Arena.Sound.played.Last().name);
    }

    [Fact]
    public void Every_tenth_feed_grows_the_creature_within_its_clamps()
    {
        Host.Frame();
        player.isActive = false;
        Feed(9);
        // Nine feed change neither the score nor the size; the growth only comes on the tenth.
        Assert.Equal(100, player.score);
        Assert.Equal(1, player.size);
        player.size = 2.25f;
        player.speed = 0.072f;
        Feed(1);
        // 2.25 + 0.15 would be 2.4, so 2.3 shows an upper clamp. Likewise 0.072 - 0.07 would be
        // 0.002, and 0.07 is the lower clamp for speed.
        Assert.Equal(2.3f, player.size, 4);
        Assert.Equal(0.07f, player.speed, 4);
        player.size = 0.5f;
        Feed(10);
        // 0.5 + 0.15 would be 0.65, so the expected 1 shows a lower clamp on size.
        Assert.Equal(1, player.size, 4);
    }

    [Fact]
    public void A_rival_dodges_a_larger_player_and_turns_from_a_smaller_one()
    {
        Host.Frame();
        player.isActive = false;
        player.transform.position = Vector3.zero;
        player.transform.localScale = Vector3.one * 2;
        player.Direction = Vector3.right;
        // At x = 2 the rival's notice trigger reaches the player and its body does not. It dodges
        // when GameManager.GetRandomValue() gives 6 or less, so it meets the player until it does.
        var rival = Rival(new Vector3(2, 0), 1);
        // Each try moves the rival to x = 9 for 0.6 s so it leaves the player and its colliders
        // come back, then returns it to x = 2 for one frame. The loop gives up after 20 tries.
        for (int i = 0; i < 20 && rival.Direction.x != 1; i++)
        {
            rival.transform.position = new Vector3(9, 0);
            Host.Run(0.6f);
            rival.transform.position = new Vector3(2, 0);
            Host.Frame();
        }
        Assert.Equal(1, rival.Direction.x);
        // While it dodges, every BoxCollider2D under the rival is off. The 0.6 s away restores all
        // of them.
        Assert.All(rival.GetComponentsInChildren<BoxCollider2D>(), c => Assert.False(c.enabled));
        rival.transform.position = new Vector3(9, 0);
        Host.Run(0.6f);
        Assert.All(rival.GetComponentsInChildren<BoxCollider2D>(), c => Assert.True(c.enabled));

        player.transform.localScale = Vector3.one * 0.5f;
        // Against a player of scale 0.5, the rival is moved closer, to x = 1.2, so the contact
        // still happens.
        rival.transform.position = new Vector3(1.2f, 0);
        Host.Frame();
        Assert.Equal(-1, rival.Direction.x);
    }

    [Fact]
    public void Boosting_doubles_speed_for_4_seconds_and_StopAndStart_slows_for_1()
    {
        Host.Frame();
        // The walk Animation has a single state. Its speed is 2 when walking normally, 4 when
        // boosting and 0 while paused.
        var walk = player.GetComponentInChildren<Animation>().Cast<AnimationState>().Single();
        Assert.Equal(2, walk.speed);
        player.BoostSpeed();
        Assert.Equal(0.4f, player.speed, 4);
        Assert.Equal(4, walk.speed);
        Assert.True(player.trail.enabled);
        Host.Run(4.1f);
        Assert.Equal(0.2f, player.speed, 4);
        Assert.False(player.trail.enabled);
        player.StartCoroutine(player.StopAndStart());
        // No frame has run yet, so StopAndStart cuts the speed to 0.02 and stops the walk straight
        // away.
        Assert.Equal(0.02f, player.speed, 4);
        Assert.Equal(0, walk.speed);
        Host.Run(1.1f);
        Assert.Equal(0.2f, player.speed, 4);
    }

    [Fact]
    public void A_boost_is_ignored_while_boosting_or_inactive()
    {
        Host.Frame();
        player.BoostSpeed();
        player.BoostSpeed();
        // The second call does not double the speed again; it stays at 0.4, not 0.8.
        Assert.Equal(0.4f, player.speed, 4);
        Host.Run(4.1f);
        player.isActive = false;
        player.BoostSpeed();
        // Boosting while inactive leaves the base speed of 0.2.
        Assert.Equal(0.2f, player.speed, 4);
    }

    [Fact]
    public void Skins_damage_flashes_collider_pauses_and_the_label_rescale()
    {
        Host.Frame();
        var legs = new[] { player.leg1, player.leg2, player.leg3, player.leg4 };
        Sprite skin = new Sprite(), legSkin = new Sprite();
        player.SetSkin(skin, legSkin);
        Assert.Same(skin, player._body.sprite);
        Assert.All(legs, leg => Assert.Same(legSkin, leg.sprite));
        player.SetSkinHide(true);
        Assert.All(legs.Append(player._body), r => Assert.Equal(0.5f, r.color.a));
        player.SetSkinHide(false);
        Assert.All(legs.Append(player._body), r => Assert.Equal(1, r.color.a));

        var body = player.GetComponent<BoxCollider2D>();
        player.StartCoroutine(player.makeDamage(false, 0.5f));
        Host.Frame();
        Assert.False(body.enabled);
        // While the damage runs, the body collider is off and the material's red channel is pushed
        // above 1. After 0.5 s both return to normal.
        Assert.True(player._body.material.color.r > 1);
        Host.Run(0.5f);
        Assert.True(body.enabled);
        Assert.Equal(1, player._body.material.color.r, 4);
        player.StartCoroutine(player.DiactiveAndActive(0.5f));
        // DiactiveAndActive turns the collider off before any frame runs.
        Assert.False(body.enabled);
        Host.Run(0.6f);
        Assert.True(body.enabled);

        var label = player.myName.transform.parent;
        player.transform.localScale = Vector3.one * 2;
        label.localPosition = new Vector3(5, 5);
        player.score = 500;
        // No frame runs after the assignment, so setting score with the player at scale 2 is what
        // rescales the label and moves it back to local y = 1.
        Assert.Equal(0.0065f, label.lossyScale.x, 6);
        Assert.Equal(1, label.localPosition.y);
    }

    [Fact]
    public void The_player_kills_only_a_smaller_rival_its_body_runs_into()
    {
        Host.Frame();
        player.isActive = false;
        var larger = Rival(player.transform.position, 1.5f);
        Host.Run(0.4f);
        // A larger rival sitting on the player survives 0.4 s and adds no kill.
        Assert.True(larger);
        Assert.Equal(0, player.kills);
        Object.Destroy(larger.gameObject);
        var smaller = Rival(player.transform.position, 0.5f);
        // The kill is counted during Rival's own frame, before any further time passes.
        Assert.Equal(1, player.kills);
        Host.Run(0.4f);
        Assert.True(smaller == null);
    }

    [Fact]
    public void Starting_a_challenge_reads_its_level_and_shows_its_goal()
    {
        Assert.False(Arena.Details.gameObject.activeInHierarchy);
        // With one challenge completed, the next one to start is level 1.
        PlayerPrefs.SetInt(GameEnums.challangesCompleted, 1);
        ChallangesHandler.instance.StartChallenge();
        Assert.Equal(1, ChallangesHandler.instance.challengeLevel);
        Assert.True(Arena.Details.gameObject.activeInHierarchy);
        Assert.Equal("Score 130 more", Arena.Details.text);
        var panel = Arena.Details.transform.parent;
        Host.Run(4.9f);
        // The goal panel stays at x = 0 until at least 4.9 s and has slid to x = 1500 by 6.1 s.
        Assert.Equal(0, panel.localPosition.x);
        Host.Run(1.2f);
        Assert.Equal(1500, panel.localPosition.x);
    }

    [Fact]
    public void Once_every_challenge_is_done_a_random_one_is_played()
    {
        // The tests use levels 0 to 2 only, so three completed means all of them are done.
        PlayerPrefs.SetInt(GameEnums.challangesCompleted, 3);
        ChallangesHandler.instance.StartChallenge();
        Assert.InRange(ChallangesHandler.instance.challengeLevel, 0, 2);
    }

    [Fact]
    public void Meeting_each_goal_hides_the_player_pays_200_coins_and_stores_the_next_level()
    {
        ChallangesHandler.instance.StartChallenge();
        // Level 0's goal is met between 14.9 s and 15.1 s with no player action.
        Host.Run(14.9f);
        Assert.True(player.gameObject.activeSelf);
        Host.Run(0.2f);
        AssertPaid(1, 200);

        // Arena.Load keeps PlayerPrefs, so the stored level and coins carry over and the coins
        // grow by 200 each time.
        Arena.Load();
        ChallangesHandler.instance.StartChallenge();
        Host.Run(6.5f);
        // Level 1 is met by the growth that the tenth feed brings.
        Feed(10);
        Host.Run(1);
        AssertPaid(2, 400);

        Arena.Load();
        ChallangesHandler.instance.StartChallenge();
        Host.Run(6.5f);
        // Level 2 is met by killing a smaller rival.
        Rival(player.transform.position, 0.5f);
        Host.Run(1);
        AssertPaid(3, 600);

        // With two goals, the first one met ends the challenge; the timer pays nothing more.
        Arena.Load();
        ChallangesHandler.instance._challanges[0].taregetScore = 130;
        PlayerPrefs.SetInt(GameEnums.challangesCompleted, 0);
        ChallangesHandler.instance.StartChallenge();
        Host.Run(6.5f);
        Feed(10);
        // The extra 10 s runs past the 15 s mark, yet the coins rise only from 600 to 800.
        Host.Run(10);
        AssertPaid(1, 800);
    }

    static void AssertPaid(int level, int coins)
    {
        Assert.False(player.gameObject.activeSelf);
        // Page 8 must be the first active page in pagesInfo, and its fields list the score, the
        // kills and the 200-coin reward.
        Assert.Equal(8, UIHandler.Instance.pagesInfo.ToList().FindIndex(p => p.page.activeSelf));
        Assert.Equal(new[] { "Score : " + player.score, "Kills : " + player.kills, "Coins : 200" }, UIHandler.Instance.pagesInfo[8].fields.Select(f => f.text));
        Assert.Equal(coins, PlayerPrefs.GetInt(GameEnums.coins));
        Assert.Equal(level, PlayerPrefs.GetInt(GameEnums.challangesCompleted));
    }

    [Fact]
    public void Coins_add_up_in_PlayerPrefs_across_a_restart()
    {
        StoreManager.AddCoins(50, true);
        Arena.Load();
        StoreManager.AddCoins(25, true);
        // 50 + 25 = 75 shows that Arena.Load does not clear the stored coins.
        Assert.Equal(75, PlayerPrefs.GetInt(GameEnums.coins));
    }
}
