/*
 * Plays the game end to end. Each test loads a scene through Play.Load, drives it with typed
 * commands such as press, hold, release, click and wait, and then checks the active scene objects,
 * singletons such as ShopCounter.Instance and Player.Instance, and the lines the game printed into
 * the captured output. Waits advance the game by the given amount, so many assertions rest on
 * timings, such as when the day prompt shows or when a slot reopens. Some tests change a private
 * phase setting by reflection before any time runs.
 */
using System.Linq;
using EZCameraShake;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of the game, played through the scenes as a player would.
/// </summary>
public class JobTests : Play
{
    /// <summary>
    /// Counts the captured output lines that begin with the prefix, so a sound or text change
    /// counts once for each time it was printed.
    /// </summary>
    private int Printed(string line) { return output.ToString().Split('\n').Count(l => l.StartsWith(line)); }

    [Fact]
    public void MainMenuDropsSixBundlesThenAKeyOpensTheShop()
    {
        Load(0);
        Run("press Return", "wait 28");
        Assert.NotNull(Find("MainMenu"));
        // The sum must equal 30, six bundles of five, so an item missing from Item.All has to be
        // matched by one printed explosion line.
        Assert.Equal(30, Item.All.Count + Printed("[sound] explosion"));
        // A mouse click does not leave the menu; only the Return press that follows brings up the
        // shop, where ShopCounter.Instance exists.
        Run("press Mouse0");
        Assert.Null(ShopCounter.Instance);
        Run("press Return");
        Assert.NotNull(ShopCounter.Instance);
    }

    [Fact]
    public void CreditsListTheAssetsAndOpenTheirLinks()
    {
        Load(0);
        Assert.Null(Find("CreditsList"));
        Run("click CreditsButton");
        Assert.Equal("Shop music by A. Composer", Find("AssetName").GetComponent<Text>().text);
        // Find counts matches from 1, so the first asset shows exactly one license icon.
        Assert.NotNull(Find("LicenseIcon", 1));
        Assert.Null(Find("LicenseIcon", 2));
        Run("click AssetName 2", "click LicenseName 1", "click WebsiteButton", "click CreditsButton");
        // The three opened links must appear together and in this order: asset 2's link, then
        // license 1's link, then the website.
        Assert.Contains("[open url] https://example.org/crate-model\n[open url] https://creativecommons.org/licenses/by/4.0/\n[open url] https://example.org\n", output.ToString());
        // The second CreditsButton click closes the list again.
        Assert.Null(Find("CreditsList"));
    }

    [Fact]
    public void SoundPlaysSamplesAndTheMusicOfTheScene()
    {
        Load(0);
        Run("click SoundToggle", "click SoundToggle");
        Assert.Contains("[sound] menu music", output.ToString());
        // Toggling sound off and then on still plays the click each time, giving two lines.
        Assert.Equal(2, Printed("[sound] toggle click"));
        var handle = AudioManager.Instance.Play(Find("AudioManager").GetComponent<AudioScene>().Music);
        // A handle from Play pauses and resumes, and once stopped it is no longer valid.
        handle.Pause();
        Assert.False(handle.IsPlaying);
        handle.Resume();
        Assert.True(handle.IsPlaying);
        handle.Stop();
        Assert.False(handle.IsValid);

        Load(1);
        Run("wait 5.5");
        // The ambience line must come before the shop music line, with any whole lines between
        // them, because . does not match a line break.
        Assert.Matches(@"\[sound\] shop ambience.*\n(.*\n)*\[sound\] shop music", output.ToString());
        // The ?. lets sources without a clip pass, so only a source still playing the ambience
        // clip fails the check.
        Assert.DoesNotContain(Find("AudioManager").GetComponents<AudioSource>(), s => s.clip?.name == "shop ambience" && s.isPlaying);
    }

    [Fact]
    public void DayIssuesOrdersToCustomersAndEndsWhenAllAreSold()
    {
        Load(1);
        // Reads the private phases array and gives the second phase an intensity curve from 2 at
        // time 0 down to 1 at time 1, before any time runs.
        var phases = (Phase[])typeof(ShopCounter).GetField("phases", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(ShopCounter.Instance);
        phases[1].intensity = new AnimationCurve(new Keyframe(0f, 2f), new Keyframe(1f, 1f));
        Run("wait 3.2");
        // The day prompt shows at 3.2 s and is gone by 8.2 s.
        Assert.Equal("Day 1", Find("MessagePrompt").GetComponent<Text>().text);
        Run("wait 5");
        Assert.Null(Find("MessagePrompt"));
        var (npc, slot) = Waiting().Single();
        var icons = slot.ui.GetComponentsInChildren<Image>();
        // The slot's icons must list the order's non-null items in order, each sprite named after
        // the item's shape plus " icon".
        Assert.Equal(npc.Order.items.Where(i => i != null).Select(i => $"{i.shape} icon"), icons.Select(i => i.sprite.name));

        Run("wait 14");
        Assert.Equal(3, Waiting().Length);
        // At 22.2 s exactly one active NPC is not waiting at a slot, and that one is wandering.
        Assert.Equal(NPCAI.State.WANDER, Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<NPCAI>()).Single(ai => ai != null && ai.CurrentState != NPCAI.State.WAIT_AT_SLOT).CurrentState);
        for (int day = 0; day < 2; day++)
        {
            foreach (var waiting in Waiting())
            {
                // Spawns a waiting customer's whole order on its slot, then reports the placement;
                // the spawned items must end up at distinct positions.
                var sold = waiting.npc.Order.items.Where(i => i != null).Select(i => i.Spawn(waiting.slot.transform.position, null)).ToArray();
                ShopCounter.Instance.OnItemPlaced(null);
                Assert.Equal(sold.Length, sold.Select(i => i.transform.position).Distinct().Count());
            }
            Run("wait 8");
        }
        Assert.Contains("[text] MessagePrompt: Day Complete\n", output.ToString());
        Run("wait 7");
        // Seven seconds after Day Complete the phase index is 1 and both Get ready and Day 2 have
        // been printed.
        Assert.Equal(1, ShopCounter.Instance.PhaseIndex);
        Assert.Contains("[text] MessagePrompt: Get ready\n", output.ToString());
        Assert.Contains("[text] MessagePrompt: Day 2\n", output.ToString());
        Run("wait 2");
        Assert.Single(ShopCounter.Instance.pendingOrders);
    }

    [Fact]
    public void PlayerWalksRelativeToTheCameraJumpsAndIsFollowed()
    {
        Load(1);
        Run("hold D", "wait 1", "release D");
        var player = Player.Instance.transform;
        Assert.InRange(player.position.x, 4f, 5.5f);
        Assert.InRange(player.forward.x, 0.99f, 1.01f);
        Run("wait 2");
        Assert.Equal(player.position.x, GameCamera.Instance.transform.position.x, 1);
        Assert.Equal(0f, GameCamera.Instance.transform.position.y);
        Run("hold D", "press Space");
        float takeOff = player.position.x;
        Run("wait 0.1", "release D");
        Assert.True(player.position.y > 0.3f);
        Assert.True(player.position.x - takeOff > 0.9f);
        Run("wait 0.5");
        Assert.Equal(0f, player.position.y);
    }

    [Fact]
    public void CarriedItemsSnapToTheSlotAndSellItsOrder()
    {
        var (npc, slot) = FirstCustomerAtTheCounter();
        var wanted = npc.Order.items.Where(i => i != null).ToArray();
        // The player stands 2.5 units from the slot on -z, and each item spawns one more unit
        // toward -z.
        Player.Instance.transform.position = slot.transform.position + new Vector3(0f, 0f, -2.5f);
        var placed = wanted.Select(i => i.Spawn(Player.Instance.transform.position - Vector3.forward, null)).ToArray();
        for (int i = 0; i < wanted.Length; i++)
        {
            // The first press picks an item up and outlines it; the second releases it and removes
            // the outline.
            Run("press Mouse0");
            var held = Manipulator.Instance.heldRigidbody.GetComponent<Item>();
            Assert.True(held.outline.enabled);
            Run("press Mouse0");
            Assert.False(held.outline.enabled);
        }
        // Each released item sells for 100, so three wanted items give 300.
        Assert.Equal(100 * wanted.Length, ShopCounter.Instance.Score);
        foreach (var item in wanted)
        {
            item.Spawn(slot.transform.position, null);
        }
        // Placing the same items again on the slot and reporting it adds nothing to the score.
        ShopCounter.Instance.OnItemPlaced(null);
        Assert.Equal(100 * wanted.Length, ShopCounter.Instance.Score);
        // The score text is printed with a dollar sign, for example Score: $300.
        Assert.Contains($"[text] Score: ${100 * wanted.Length}\n", output.ToString());
        // Sold items become children of the customer, who then leaves.
        Assert.All(placed, i => Assert.Equal(npc.transform, i.transform.parent));
        Assert.Equal(NPCAI.State.LEAVE, npc.AI.CurrentState);
        Assert.NotNull(Find("OrderCompleteFX(Clone)"));
        // The slot stays closed for about two seconds: still closed at 1.9 s, open again by 2.1 s.
        Run("wait 1.9");
        Assert.False(slot.Open);
        Run("wait 0.2");
        Assert.True(slot.Open);
    }

    [Fact]
    public void NumberKeysOutlineWhatASlotStillWants()
    {
        var (npc, slot) = FirstCustomerAtTheCounter();
        var order = npc.Order.items.Where(i => i != null).ToArray();
        // Picks a catalogue item whose shape and colour pair is not in the order, to serve as the
        // unwanted one.
        var other = ItemBundleSpawner.Instance.itemData.allItems.First(p => !order.Any(i => i.shape == p.shape && i.color == p.color));
        var wanted = order[0].Spawn(new Vector3(-5f, 0f, -3f), null);
        var unwanted = other.Spawn(new Vector3(-3f, 0f, -3f), null);
        // Number keys count slots from 1, so slot index 0 is Alpha1.
        string key = "Alpha" + (ShopCounter.Instance.Slots.IndexOf(slot) + 1);
        Run("wait 0.1", "hold " + key);
        Assert.True(wanted.outline.enabled);
        Assert.False(unwanted.outline.enabled);
        Run("release " + key);
        Assert.False(wanted.outline.enabled);
        // Holding F outlines the wanted item as well.
        Run("hold F");
        Assert.True(wanted.outline.enabled);
        Run("release F");
    }

    [Fact]
    public void LeverOpensTheBundlePopupAndTheChosenBundleDrops()
    {
        Load(1);
        Run("press Mouse0", "wait 0.1");
        Assert.Equal(0f, Time.timeScale);
        // The popup pauses time and prints one price per bundle, three in all.
        Assert.Equal(3, Printed("[text] Price: $"));
        Assert.NotNull(Find("Bundle3").GetComponentInChildren<Image>().sprite);
        // Choosing Bundle2 unpauses, closes the popup and drops five items under ItemSpawner.
        Run("click Bundle2", "wait 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Find("BundlePopup(Clone)"));
        var dropped = Find("ItemSpawner").GetComponentsInChildren<Item>();
        Assert.Equal(5, dropped.Length);
        // The first dropped item matches a key item by shape and colour.
        Assert.Contains(ItemBundleSpawner.Instance.itemData.keyItems, k => k.shape == dropped[0].shape && k.color == dropped[0].color);
    }

    [Fact]
    public void DynamiteGoesOffInTheHandsAndPushesWhatIsNear()
    {
        Load(1);
        var items = ItemBundleSpawner.Instance.itemData.allItems;
        var box = items[0].Spawn(new Vector3(2f, 0f, -1f), null);
        items[6].Spawn(new Vector3(0f, 0f, -1f), null);
        Run("press Mouse0", "wait 14.5");
        var dynamite = Manipulator.Instance.heldRigidbody;
        Assert.NotNull(dynamite.GetComponent<Dynamite>());
        Run("wait 0.6");
        // Uses == rather than Assert.Null so that UnityEngine.Object's equality, which treats a
        // destroyed object as null, decides.
        Assert.True(dynamite == null);
        Assert.True(Manipulator.Instance.heldRigidbody == null);
        Assert.Contains("[sound] explosion", output.ToString());
        // The explosion pushed the box, spawned at x 2, past 2.2.
        Assert.True(box.transform.position.x > 2.2f);
        // The shake moves the shaker off its rest position (0, 12, -10), and it is back there 3 s
        // later.
        Assert.NotEqual(new Vector3(0f, 12f, -10f), CameraShaker.Instance.transform.localPosition);
        Run("wait 3");
        Assert.Equal(new Vector3(0f, 12f, -10f), CameraShaker.Instance.transform.localPosition);
    }

    [Fact]
    public void FullQueueMeterEndsTheGameUntilRetry()
    {
        Load(1);
        // Escape goes back to the main menu.
        Run("press Escape");
        Assert.NotNull(Find("MainMenu"));
        Load(1);
        Run("wait 6");
        Assert.NotNull(Find("QueueMeter"));
        Run("wait 25");
        HUD.Instance.AddDiscontentCoolOffTime(6f);
        Run("wait 2.1");
        Assert.EndsWith("[text] QueueMessage: Business as usual\n", output.ToString());
        Run("wait 80");
        // After 80 s more the game has ended: time is stopped and the end text reports round 1 and
        // 0 sold.
        Assert.Equal(0f, Time.timeScale);
        Assert.StartsWith("You made it to round <color=orange>1</color> and sold <color=orange>0</color>", Find("EndScore").GetComponent<Text>().text);
        Assert.Contains("[text] QueueMessage: ", output.ToString());
        // Retry restarts time and removes the GameOver screen.
        Run("click Retry");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Find("GameOver"));
    }
}
