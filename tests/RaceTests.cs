/*
 * Drives whole races through the game's own components and checks what they compute: each test
 * builds a fresh RaceScene, usually runs the countdown, then advances the engine frame by frame
 * with Frames, PressKey, Click or RaceScene.RunUntil, and reads the results back from shared
 * static state such as NormalRaceInfo, EndNormalInfo, the data managers and the singletons'
 * instance fields. Items and cars are placed by hand through PlaceItem and PlaceNpc, because the
 * scene turns the road generators off unless it is built with spawning. Expected values are
 * rebuilt from the frame step Dt, so the numbers assume one frame is 1/30 s.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>
/// The race jobs J25-J32, each driven through the race scene's own objects (RaceScene): the countdown of
/// PanelReady and yyGameUIAdapter, the keys and buttons PanelInGame reads, the in-game panels and buttons.
/// </summary>
public class RaceTests : GameTest
{
    /// <summary>
    /// Time of one frame, as every expected value in this class assumes: 30 frames make one second,
    /// so Frames(300) is 10 s of race.
    /// </summary>
    const float Dt = 1f / 30;

    [Fact]
    public void J25_AfterTheCountdownTheCarSpeedsUpAndCountsDistanceScoreAndFuel()
    {
        var race = new RaceScene();
        // 60 frames is 2 s, and the car is still held, so the checks below see the state from
        // before the countdown ends.
        Frames(60);
        // Held at the start speed, with no score and a full tank, until BeginAccel lets it go.
        Assert.False(race.player.StartAccel);
        Assert.Equal(race.player.initialVecolity, race.player.Velocity.z);
        Assert.Equal(0, NormalRaceInfo.currentScore);
        Assert.Equal(1f, NormalRaceInfo.currentGas);

        race.RunCountdown();
        // Speed, distance, score and gas are snapshotted the moment the car is let go, so the
        // checks below measure only the 10 s that follow.
        float speed = race.player.Velocity.z;
        double meters = yyRoadManager.instance.meterAge;
        long score = NormalRaceInfo.currentScore;
        float gas = NormalRaceInfo.currentGas;
        Frames(300);

        // Over 10 s the speed must gain more than 3 units, which shows it rises rather than
        // holding steady.
        Assert.True(race.player.Velocity.z > speed + 3);
        // The car speeds up the whole time, so 10 s of distance must lie between 10 s at the
        // starting speed and 10 s at the final speed.
        Assert.InRange(yyRoadManager.instance.meterAge - meters, speed * 10, race.player.Velocity.z * 10);
        // The car stays at z 0 while the road and its distance counter move instead.
        Assert.Equal(0f, race.PlayerPosition.z);
        // 2 to 4 points a frame over 300 frames gives a score gain of 600 to 1200.
        Assert.InRange(NormalRaceInfo.currentScore - score, 2 * 300, 4 * 300);
        Assert.Equal(NormalRaceInfo.currentScore, NormalRaceInfo.GetScore(ScoreType.Normal));
        // Gas falls by 10 s of the car's consumption over the tank size, compared to 3 decimals.
        Assert.Equal(gas - 10 * RacerPlayerInfo.GetCarEcoGas() / race.player.oilCapacity, NormalRaceInfo.currentGas, 3);
        // The road keeps three 300 m tiles; the one under the car is the one the distance reached.
        Assert.Equal(3, yyRoadManager.instance.transform.childCount);
        // The tile under the car is expected to start at the multiple of 300 that meterAge + 50
        // has reached; for example meterAge 860 gives 910 / 300 = 3, so the tile starts at 900.
        int tileStart = (int)((yyRoadManager.instance.meterAge + 50) / 300) * 300;
        Assert.Equal(tileStart, yyRoadManager.instance.GetRoadTileByZ(0).startDistanceOfTile);
    }

    [Fact]
    public void J25_EachStageIsATileLongerAndStartsWithAGasStationAndRoadRunsEndInATunnel()
    {
        var race = new RaceScene();
        race.RunCountdown();
        // A tank that lasts, as the oil pickup's buff gives, so that the car reaches the third stage.
        yyBuffManager.instance.AddBufferByType(EBuffType.BT_NoOilConsume, 100);
        // Tiles are keyed by start distance, so each tile is recorded once, in road order, even
        // though it is seen again on every frame it exists.
        var tiles = new SortedDictionary<int, string>();
        Assert.True(RaceScene.RunUntil(() =>
        {
            // Each entry records the tile's stage, its index in the stage and the names of its
            // children, so that a tunnel part and a gas station on the same tile read as
            // "TunnelFirst(Clone)+GasStation(Clone)".
            foreach (yyRoadTile tile in yyRoadManager.instance.GetComponentsInChildren<yyRoadTile>())
                tiles[tile.startDistanceOfTile] = tile.stage + "/" + tile.tileIndexInStage + " " +
                    string.Join("+", Enumerable.Range(0, tile.transform.childCount).Select(i => tile.transform.GetChild(i).name));
            // Stops once the car is past 2700 m, where the tenth tile starts, so the first ten
            // tiles have been built by then.
            return yyRoadManager.instance.meterAge > 2700;
        }, 1800));

        // Stage 0 is four tiles, stage 1 five and stage 2 six; every stage after the first opens
        // with a station, and stage 1's tunnel runs over its first four tiles.
        Assert.Equal(new[]
        {
            "0/0 RoadTile01(Clone)", "0/1 RoadTile01(Clone)", "0/2 RoadTile01(Clone)", "0/3 RoadTile01(Clone)",
            "1/0 TunnelFirst(Clone)+GasStation(Clone)", "1/1 TunnelMid(Clone)", "1/2 TunnelMid(Clone)", "1/3 TunnelEnd(Clone)",
            "1/4 RoadTile01(Clone)", "2/0 RoadTile01(Clone)+GasStation(Clone)",
        }, tiles.Values.Take(10));
        // Ten tiles of 300 m each, starting at 0, 300, ..., 2700.
        Assert.Equal(Enumerable.Range(0, 10).Select(i => i * 300), tiles.Keys.Take(10));
        // The third stage's station is passed: the UI counts the stage and its progress over its 6 tiles.
        Assert.Equal(3, NormalRaceInfo.gasStationNumber);
        // Stage 2 starts at 2700 and spans six tiles, which is 1800 m; progress is counted from
        // 2650, so meterAge 2800 gives 150 / 1800 ≈ 0.083.
        Assert.Equal((yyRoadManager.instance.meterAge - 2650) / 1800, NormalRaceInfo.nextGasStationDistance, 2);
        // The bound is 2 × 1500 × 18 = 54000.
        Assert.True(NormalRaceInfo.GetScore(ScoreType.GasStation) > 2 * (300 + 1200) * 18);
    }

    [Fact]
    public void J25_ACameraRigWithTwoCamerasStartsOnTheFirstAndTheCKeySwitchesToTheNext()
    {
        var race = new RaceScene();
        // The rig is built inactive, like the race root, so that each camera's type and parameter
        // groups are set before it wakes up.
        GameObject rig = new GameObject("RaceCamera");
        rig.SetActive(false);
        yyRaceCameraV2[] cameras = { RigCamera(rig, CameraType.A), RigCamera(rig, CameraType.B) };
        rig.AddComponent<yyRaceCameraSwitch>();
        rig.SetActive(true);
        // After activation only the first camera is enabled.
        Assert.Equal(new[] { true, false }, cameras.Select(c => c.enabled));
        // Each ParamZ starts empty, and activation fills its minZ by camera type: 12 for A and 9
        // for B.
        Assert.Equal(new[] { 12f, 9f }, cameras.Select(c => c.pz.minZ));

        race.RunCountdown();
        // C switches straight to the second camera, with no frames run after the key.
        PressKey(KeyCode.C);
        Assert.Equal(new[] { false, true }, cameras.Select(c => c.enabled));
    }

    /// <summary>A camera of the race's camera rig, its parameter groups as the inspector makes them.</summary>
    /// <summary>Holds a key down for one frame, as a tap would.</summary>
    static void PressKey(KeyCode key)
    {
        // The key reads as held during exactly one frame and is released afterwards, so the code
        // that reads it sees a single press.
        UnityHost.SetKey(key, true);
        Frames(1);
        UnityHost.SetKey(key, false);
    }

    static yyRaceCameraV2 RigCamera(GameObject rig, CameraType type)
    {
        yyRaceCameraV2 camera = rig.AddComponent<yyRaceCameraV2>();
        camera.cameraType = type;
        camera.pz = new yyRaceCameraV2.ParamZ();
        camera.pfov = new yyRaceCameraV2.ParamFov();
        camera.py = new yyRaceCameraV2.ParamY();
        camera.px = new yyRaceCameraV2.ParamX();
        camera.pxAngle = new yyRaceCameraV2.ParamXAngle();
        return camera;
    }

    [Fact]
    public void J26_SteeringMovesTheCarOneLaneAndAJumpLiftsItUntilItLands()
    {
        var race = new RaceScene();
        race.RunCountdown();

        // A single tap of A moves the car one lane to the left. After 30 frames (1 s) it must
        // stand at x -5, which is the lane width the other tests also use.
        PressKey(KeyCode.A);
        Frames(30);
        Assert.Equal(-5f, race.PlayerPosition.x);

        // OnPress true, then false, imitates a tap on the NGUI button; it brings the car back from
        // x -5 to the middle lane at 0.
        race.inGame.rightButton.SendMessage("OnPress", true);
        Frames(1);
        race.inGame.rightButton.SendMessage("OnPress", false);
        Frames(30);
        Assert.Equal(0f, race.PlayerPosition.x);

        GameObject jump = race.inGame.jumpButton.gameObject;
        // The jump button's listener delegate is invoked directly, as a press would invoke it.
        UIEventListener.Get(jump).onPress(jump, true);
        Frames(10);
        Assert.True(race.player.isJumping);
        // After 10 frames the car must be more than one unit off the road.
        Assert.True(race.PlayerPosition.y > 1);
        // No steering in the air.
        PressKey(KeyCode.A);
        Assert.True(RaceScene.RunUntil(() => !race.player.isJumping, 60));
        // The car lands back at the origin, so the A pressed in the air moved it nowhere.
        Assert.Equal(Vector3.zero, race.PlayerPosition);
    }

    [Fact]
    public void J26_JumpingOverACarThatSwervesIntoTheLaneBelowCountsTheJump()
    {
        var race = new RaceScene();
        race.RunCountdown();
        // A car of the next lane that swerves into the player's lane as the player comes close.
        GameObject car = (GameObject)UnityEngine.Object.Instantiate(yyNPCManager.instance.npcTurnVehiclePrefab);
        car.transform.parent = yyNPCManager.instance.transform;
        // Placed in the left lane at x -5 and 8 ahead, close enough that the swerve starts during
        // the jump.
        car.transform.localPosition = new Vector3(-5, 0, 8);
        car.SetActive(true);

        GameObject jump = race.inGame.jumpButton.gameObject;
        UIEventListener.Get(jump).onPress(jump, true);
        Assert.True(RaceScene.RunUntil(() => !race.player.isJumping, 60));
        // The car has swerved into the middle lane at x 0, under the jumping player, and the jump
        // over it is counted without wrecking it.
        Assert.Equal(0f, car.transform.position.x);
        Assert.Equal(1, NormalRaceInfo.jumpNpcTimes);
        Assert.Equal(0, NormalRaceInfo.destoryNpcNum);
    }

    [Fact]
    public void J27_HittingAnNpcFromBehindExchangesSpeedAsTheCollisionCodeComputes()
    {
        var race = new RaceScene();
        race.RunCountdown();
        yyNPCVehicle npc = race.PlaceNpc(0, 30);
        yyRigidbody self = race.player.GetComponent<yyRigidbody>();
        yyRigidbody other = npc.GetComponent<yyRigidbody>();

        // v1 and v2 hold the velocities from the last frame before the hit; a hit is a frame in
        // which the player's z velocity drops by more than 1.
        float v1 = 0, v2 = 0;
        Assert.True(RaceScene.RunUntil(() =>
        {
            bool hit = self.velocity.z < v1 - 1;
            if (!hit) { v1 = self.velocity.z; v2 = other.velocity.z; }
            return hit;
        }, 90));

        Assert.Equal(300f, other.mass);
        // The mass-weighted mean velocity of the two bodies.
        float mid = (self.mass * v1 + other.mass * v2) / (self.mass + other.mass);
        // Each body rebounds from the mean by half its difference, is clamped at 0, and the player
        // then gains one frame of acceleration. With equal masses, v1 30 and v2 10 give a mean of
        // 20, the player 20 + (20 - 30) × 0.5 = 15 plus acceleration, and the car 20 + (20 - 10) ×
        // 0.5 = 25.
        float player = Mathf.Max(mid + (mid - v1) * 0.5f, 0) + (race.player.curAccel + race.player.curAdditionAccel) * Dt;
        float car = Mathf.Max(mid + (mid - v2) * 0.5f, 0);
        // In the same frame the car closes 1/30 of the gap to its maxSpeed.
        car += (npc.maxSpeed - car) * Dt;
        Assert.Equal(player, self.velocity.z, 3);
        Assert.Equal(car, other.velocity.z, 3);
    }

    [Fact]
    public void J27_ACarInReachOfABoostAndAShockWaveAtOnceIsWreckedAndScoredOnce()
    {
        var race = new RaceScene();
        race.RunCountdown();
        // Only the middle lane, 8 ahead, lies within reach of both effects at once; one frame lets
        // the car settle before the buffs start.
        race.PlaceNpc(0, 8);
        Frames(1);

        yyBuffManager.instance.AddBufferByType(EBuffType.BT_InBIgBoostState, 2);
        yyBuffManager.instance.AddBufferByType(EBuffType.BT_InShockWaveState, 2);
        Frames(2);
        // Both effects reach the car in the same frames, yet it is wrecked and counted once, under
        // DestroyNpc, and nothing is scored as Shock.
        Assert.Equal(1, NormalRaceInfo.destoryNpcNum);
        Assert.True(NormalRaceInfo.GetScore(ScoreType.DestroyNpc) > 0);
        Assert.Equal(0, NormalRaceInfo.GetScore(ScoreType.Shock));
    }

    [Fact]
    public void J27_ThePlayerOrACarMeetingABodyWithoutRigidbodyIgnoresItWithoutAnException()
    {
        var race = new RaceScene();
        race.RunCountdown();
        // The barrier is a trigger on the NPC layer with no Rigidbody, so both the player's and
        // the NPC's collision code meet a body they can't read.
        GameObject barrier = new GameObject("Barrier");
        barrier.transform.parent = race.prefabs.transform;
        barrier.layer = LayerConstants.LayerId_NpcCar;
        BoxCollider box = barrier.AddComponent<BoxCollider>();
        box.size = new Vector3(2, 1.5f, 1);
        box.center = new Vector3(0, 0.75f, 0);
        box.isTrigger = true;
        // One barrier sits in the middle lane ahead of the player; the other sits at x 5, 40
        // ahead, in the path of the NPC placed at x 5, 20.
        race.PlaceItem(barrier, 0, 20);
        race.PlaceItem(barrier, 5, 40);
        race.PlaceNpc(5, 20);

        // Standard error is captured because the engine writes its error log lines there; it is
        // restored even if a frame throws.
        TextWriter stderr = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);
        try
        {
            Frames(60);
        }
        finally
        {
            Console.SetError(stderr);
        }
        // Each side logs the meeting with both collider names instead of throwing.
        Assert.Contains("Error: null self=UserCarColl other=Barrier(Clone)", log.ToString());
        Assert.Contains("Error: null self=NpcCarColl other=Barrier(Clone)", log.ToString());
        Assert.DoesNotContain("Exception: ", log.ToString());
        // The player is not stopped by the barrier.
        Assert.True(race.player.Velocity.z > 10);
    }

    [Fact]
    public void J27_SteeringIntoACoinCarOnTheEdgeLaneWrecksItOnceAndDropsItsCoin()
    {
        var race = new RaceScene();
        race.RunCountdown();
        // The player first moves to x -5, so the coin car at x -10 in the edge lane, 10 ahead, is
        // one lane away.
        PressKey(KeyCode.A);
        Frames(30);
        GameObject car = (GameObject)UnityEngine.Object.Instantiate(yyNPCManager.instance.npcCoinVehiclePrefab);
        car.transform.parent = yyNPCManager.instance.transform;
        car.transform.localPosition = new Vector3(-10, 0, 10);
        car.SetActive(true);
        Frames(5);

        // Steering left again drives into the coin car; the 5 extra frames check that the wreck is
        // not counted twice.
        PressKey(KeyCode.A);
        Assert.True(RaceScene.RunUntil(() => NormalRaceInfo.destoryNpcNum > 0, 30));
        Frames(5);
        Assert.Equal(1, NormalRaceInfo.destoryNpcNum);
        // Exactly one dropped coin exists on the road.
        Assert.Single(yyRoadManager.instance.GetComponentsInChildren<kkFollowCoin>());
    }

    [Fact]
    public void J28_ACoinAddsGoldABoxGivesItsBuffForItsTimeAndAStationRefills()
    {
        var race = new RaceScene();
        race.RunCountdown();

        GameObject coin = race.PlaceItem(race.coinPrefab, 0, 20);
        Assert.True(RaceScene.RunUntil(() => NormalRaceInfo.getGoldNumber == 1, 30));
        // Unity destroys the coin one frame after pickup, and a destroyed object compares equal to
        // null.
        Frames(1);
        Assert.True(coin == null);

        // The first box of a race is always the big boost, for the racer's bonus plus its BoxBuffsConfig time.
        race.PlaceItem(race.boxPrefab, 0, 20);
        yyBuffManager buffs = yyBuffManager.instance;
        Assert.True(RaceScene.RunUntil(() => buffs.ExistsBuffOfType(EBuffType.BT_InBIgBoostState), 30));
        float time = RacerPlayerInfo.GetBigBoostDex() + kkAllocSpecialtSation.GetBuffBaseTime(2);
        Assert.True(time > 1);
        // The pickup can come up to two frames before the check, so up to 2 × Dt may already have
        // run down.
        Assert.InRange(buffs.FindItemOfType(EBuffType.BT_InBIgBoostState).timeRemainder, time - 2 * Dt, time);
        Assert.Equal(1, NormalRaceInfo.powerUps[(int)PowerType.BigBoost]);
        // For example, time 3 s gives 88 frames, where the buff must remain; two frames later it
        // is gone.
        Frames((int)(time * 30) - 2);
        Assert.True(buffs.ExistsBuffOfType(EBuffType.BT_InBIgBoostState));
        Frames(2);
        Assert.False(buffs.ExistsBuffOfType(EBuffType.BT_InBIgBoostState));

        // Waiting until the tank is below 0.6 leaves room for a refill without hitting full.
        Assert.True(RaceScene.RunUntil(() => NormalRaceInfo.currentGas < 0.6f, 300));
        race.PlaceItem(race.stationPrefab, 0, 20);
        float gas = NormalRaceInfo.currentGas;
        // gas tracks the last level before the jump, so the refill shows as one frame's rise of
        // more than 0.1.
        Assert.True(RaceScene.RunUntil(() =>
        {
            bool refilled = NormalRaceInfo.currentGas > gas + 0.1f;
            if (!refilled) gas = NormalRaceInfo.currentGas;
            return refilled;
        }, 30));
        // The station adds 0.4, minus one frame of consumption, compared to 3 decimals.
        Assert.Equal(gas + 0.4f - RacerPlayerInfo.GetCarEcoGas() * Dt / race.player.oilCapacity, NormalRaceInfo.currentGas, 3);
        Assert.True(NormalRaceInfo.GetScore(ScoreType.GasStation) > 0);
    }

    [Fact]
    public void J27_J28_TheRoadGeneratorsPlaceTrafficAndPickupsByTheirConfigsAndARaceThroughThemRunsClean()
    {
        TextWriter stderr = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);
        try
        {
            // With spawning, the generators fill the first tiles during the scene's first frames.
            var race = new RaceScene(spawning: true);
            Frames(2);
            // Traffic on the first three tiles at StageNpcConfig's first-stage spacing, 40 ± 10 m, in the five lanes.
            Vector3[] cars = yyNPCManager.instance.GetComponentsInChildren<yyNPCVehicle>()
                .Select(npc => npc.transform.localPosition).OrderBy(p => p.z).ToArray();
            // The count and the gaps follow from three 300 m tiles at 30 to 50 m spacing, in the
            // five lanes 5 apart.
            Assert.InRange(cars.Length, 16, 28);
            for (int i = 1; i < cars.Length; i++)
                Assert.InRange(cars[i].z - cars[i - 1].z, 30f, 50f);
            Assert.All(cars, p => Assert.Contains(p.x, new[] { -10f, -5f, 0f, 5f, 10f }));

            // Pickups where FixedConfigItem puts them: coins from 100 m, a box at 400 m, a row at 700 m in the middle
            // lane that leaves two bands either side, PropInfo's items from 250 m with their collider and buffs.
            var items = yyRoadManager.instance.GetComponentsInChildren<yyPickupItem>()
                .Select(item => (item, at: item.transform.parent.GetComponent<yyRoadTile>().startDistanceOfTile + item.transform.localPosition.z))
                .ToArray();
            // Each entry's distance is its tile's start plus its z on that tile.
            Assert.All(items.Where(i => i.item is yyGoldCoin), i => Assert.True(i.at >= 100));
            Assert.Contains(items, i => i.item is yyRandomBoxItem && i.at == 400);
            // A row placed in the middle lane at 700 m leaves bands at x -5 and 5.
            Assert.Equal(new[] { -5f, 5f }, items.Where(i => i.item is yySpeedUpBand && i.at == 700)
                .Select(i => i.item.transform.localPosition.x).OrderBy(x => x));
            Assert.All(items.Select(i => i.item).OfType<yyCommPickupItem>(), prop =>
            {
                // Config pickups carry item ids 100 or 101 only; item 100 holds two buffs and item
                // 101 holds one.
                Assert.Contains(prop.configInfo.itemId, new[] { 100, 101 });
                Assert.Equal(new Vector3(2, 2, 2), prop.GetComponent<BoxCollider>().size);
                Assert.Equal(prop.configInfo.itemId == 100 ? 2 : 1, prop.configInfo.buffItems.Length);
            });

            // Driving on through the traffic: every 30th car is a coin car, every 40th one that swerves.
            race.RunCountdown();
            // Gas is made endless so the race lasts as long as the search below needs.
            yyBuffManager.instance.AddBufferByType(EBuffType.BT_NoOilConsume, 100);
            // The flags stay set once seen, because a car may be wrecked or passed before the
            // search ends.
            bool coinCar = false, turnCar = false;
            Assert.True(RaceScene.RunUntil(() =>
            {
                coinCar |= yyNPCManager.instance.GetComponentInChildren<kkCoinNPCVehicle>() != null;
                turnCar |= yyNPCManager.instance.GetComponentInChildren<kkTurnNPCVehicle>() != null;
                return coinCar && turnCar;
            }, 1800));
            // 300 more frames, 10 s, of driving through traffic must produce at least one near
            // miss.
            Frames(300);
            Assert.True(NormalRaceInfo.thrillingTimes > 0);
        }
        finally
        {
            Console.SetError(stderr);
        }
        // The engine logs what game code throws; the only exceptions allowed are the native calls off a device.
        Assert.DoesNotContain(log.ToString().Split('\n'), line =>
            line.StartsWith("Error: ") || line.StartsWith("Exception: ") && !line.Contains("AndroidJavaClass"));
    }

    [Fact]
    public void J28_ARowOfSpeedUpBandsAlternatesTwoAndThreeBandsAndABandRaisesTheSpeedByAFifth()
    {
        var race = new RaceScene();
        race.RunCountdown();
        // A row at x 5 is replaced on its first frame by two bands at x 0 and 10, and the row
        // object itself is destroyed.
        GameObject row = race.PlaceItem(race.bandRowPrefab, 5, 40);
        Transform tile = row.transform.parent;
        Frames(1);
        Assert.True(row == null);
        Assert.Equal(new[] { 0f, 10f }, tile.GetComponentsInChildren<yySpeedUpBand>().Select(b => b.transform.localPosition.x).OrderBy(x => x));

        float speed = race.player.Velocity.z;
        // speed tracks the previous frame, so the frame that crosses the band shows up as a jump
        // of more than 10 %.
        Assert.True(RaceScene.RunUntil(() =>
        {
            bool raised = race.player.Velocity.z > speed * 1.1f;
            if (!raised) speed = race.player.Velocity.z;
            return raised;
        }, 60));
        // The band raises the speed by 20 %, with up to 0.5 of normal acceleration on top.
        Assert.InRange(race.player.Velocity.z, speed * 1.2f, speed * 1.2f + 0.5f);
        // The band at x 0 in the player's lane was picked up; the one at x 10 remains.
        Assert.Equal(new[] { 10f }, tile.GetComponentsInChildren<yySpeedUpBand>().Select(b => b.transform.localPosition.x));

        // The next row alternates to three bands. They are filtered by this row's z because the
        // same tile may still hold the band left from the first row.
        Transform next = race.PlaceItem(race.bandRowPrefab, 0, 40).transform;
        float z = next.localPosition.z;
        tile = next.parent;
        Frames(1);
        Assert.Equal(new[] { -10f, 0f, 10f }, tile.GetComponentsInChildren<yySpeedUpBand>()
            .Where(b => b.transform.localPosition.z == z).Select(b => b.transform.localPosition.x).OrderBy(x => x));
    }

    [Fact]
    public void J29_PassingCloseToNpcsCountsNearMissesAndBuildsACombo()
    {
        var race = new RaceScene();
        race.RunCountdown();
        // Cars at x 5 and -5, 15 and 30 ahead, flank the middle lane, so the player passes both
        // closely without touching them.
        race.PlaceNpc(5, 15);
        race.PlaceNpc(-5, 30);

        Assert.True(RaceScene.RunUntil(() => NormalRaceInfo.thrillingTimes == 2, 90));
        // Two near misses in a row make a combo of 2; it is stored both for this race and as the
        // saved best.
        Assert.Equal(2, NormalRaceInfo.maxContinueThriTimes);
        Assert.Equal(2, LoadDataManager.GetMaxConThrillingCount());
        Assert.True(NormalRaceInfo.GetScore(ScoreType.Thrilling) > 0);
        Assert.Equal(0, NormalRaceInfo.destoryNpcNum);
    }

    [Fact]
    public void J30_WithTheTankEmptyTheRefillIsOfferedAndLettingItRunOutEndsTheRace()
    {
        var race = new RaceScene();
        race.RunCountdown();

        // The tank runs empty within 900 frames (30 s); the car then stops and the refill offer
        // stays up without ending the race.
        Assert.True(RaceScene.RunUntil(() => race.addGas.IsShow(), 900));
        Assert.Equal(0f, NormalRaceInfo.currentGas);
        Assert.Equal(0f, NormalRaceInfo.currentSpeed);
        Assert.True(NormalRaceInfo.isShowAddGas);
        Assert.False(EndNormalInfo.isShowEnd);
        // Too little gold for the first refill: the offer moves on to the diamond price.
        Assert.EndsWith("\n" + PayConstants.Cost.ADD_GAS_2, race.addGas.costNumber.text);

        // Leaving the offer unanswered for up to 200 frames closes it and brings up the end panel.
        Assert.True(RaceScene.RunUntil(() => race.endNormal.IsShow(), 200));
        Assert.False(race.addGas.IsShow());
        Assert.True(NormalRaceInfo.isEndGame);
    }

    [Fact]
    public void J30_PayingForTheRefillTakesItsPriceAndTheRaceGoesOn()
    {
        var race = new RaceScene();
        race.RunCountdown();
        Assert.True(RaceScene.RunUntil(() => race.addGas.IsShow(), 900));
        // Only diamonds are snapshotted, because the offer above is priced in diamonds.
        int diamonds = DataManager.getUserData().DiamondNumber;

        Click(race.addGas.addGasButton.gameObject);
        Assert.False(race.addGas.IsShow());
        Assert.Equal(diamonds - PayConstants.Cost.ADD_GAS_2, DataManager.getUserData().DiamondNumber);
        // The paid refill puts 0.4 in the empty tank at once.
        Assert.Equal(0.4f, NormalRaceInfo.currentGas, 3);
        Frames(30);
        Assert.True(NormalRaceInfo.currentSpeed > 0);
        Assert.False(NormalRaceInfo.isShowAddGas);
        Assert.False(NormalRaceInfo.isEndGame);
    }

    [Fact]
    public void J30_WhenTheOfferRunsOutADieRelayIsSpentAndTheEffectPanelShowsItsTip()
    {
        var race = new RaceScene();
        // The die relay is granted before the countdown, so the race starts holding one.
        PowerUpDataManager.AddUserPowerNum(UserPowerUp.DieRelay, 1);
        // The effect panel with its relay tip, hidden and shown again during the race.
        GameObject effect = new GameObject("PanelEffect");
        effect.transform.parent = race.panels.transform;
        effect.SetActive(false);
        GameObject tip = new GameObject("DieRelayTip");
        tip.transform.parent = effect.transform;
        tip.SetActive(false);
        tip.AddComponent<TweenScale>();
        tip.AddComponent<xlUIFollowTarget>();
        effect.AddComponent<PanelEffect>().dieRelayTip = tip;
        race.RunCountdown();
        effect.SetActive(true);
        effect.SetActive(false);
        effect.SetActive(true);

        Assert.True(RaceScene.RunUntil(() => race.addGas.IsShow(), 900));
        // When the offer lapses, the relay is spent instead of ending the race; the race then
        // moves on.
        Assert.True(RaceScene.RunUntil(() => NormalRaceInfo.isUsedDieRelay, 200));
        Assert.False(race.addGas.IsShow());
        Assert.Equal(0, PowerUpDataManager.GetUserPowerNum(UserPowerUp.DieRelay));
        Assert.True(tip.activeSelf);
        Frames(30);
        Assert.True(NormalRaceInfo.currentSpeed > 0);
        Assert.False(EndNormalInfo.isShowEnd);
    }

    [Fact]
    public void J31_PauseFreezesTheRaceContinueResumesItAndReturnToHallLoadsTheHall()
    {
        bool hallBuilt = false;
        // Level 1 is registered under the name the game loads for the hall, and the callback
        // records that it was built.
        UnityHost.RegisterLevel(1, "Garage", () => hallBuilt = true);
        var race = new RaceScene();
        race.RunCountdown();

        Click(race.buttons.pauseButton.gameObject);
        // Pausing sets timeScale to 0, so 30 frames add no distance.
        Assert.Equal(0f, Time.timeScale);
        double meters = yyRoadManager.instance.meterAge;
        Frames(30);
        Assert.Equal(meters, yyRoadManager.instance.meterAge);

        // The in-game panel hidden and shown again is still the one the resume countdown goes under.
        race.inGame.Hide();
        race.inGame.Show();
        race.pause.ContinueGameClick();
        // Continue runs a resume countdown, then restores timeScale 1 within 120 frames.
        Assert.True(RaceScene.RunUntil(() => Time.timeScale == 1, 120));
        Frames(1);
        Assert.True(yyRoadManager.instance.meterAge > meters);

        // Replay during the race asks first; cancelling keeps the race paused.
        Click(race.buttons.pauseButton.gameObject);
        Click(race.pause.rePlayButton);
        Assert.True(race.messageBox.IsShow());
        Assert.Equal(TextAssetRead.GetStringByKey("IG_ReplayTip"), race.messageBox.contentLabel.text);
        Click(race.messageBox.cancelButton.gameObject);
        Assert.False(race.messageBox.IsShow());
        Assert.Equal(0f, Time.timeScale);

        // Back to hall asks through the message box, and OK loads level 1 on the next frame.
        Click(race.pause.backHallButton);
        Assert.True(race.messageBox.IsShow());
        Click(race.messageBox.okButton.gameObject);
        Frames(1);
        Assert.True(hallBuilt);
        Assert.Equal(1, Application.loadedLevel);
        // Leaving the race restores timeScale to 1 and leaves no player vehicle behind.
        Assert.Equal(1f, Time.timeScale);
        Assert.True(yyPlayerVehicle.instance == null);
    }

    [Fact]
    public void J31_ReplayAfterTheEndGoesThroughTheHallAndTheNextRaceStartsAfresh()
    {
        bool hallBuilt = false;
        UnityHost.RegisterLevel(1, "Garage", () => hallBuilt = true);
        var race = new RaceScene();
        race.RunCountdown();
        // The box is taken before the race runs on to its end, so the next race must show that the
        // first-box rule applies again.
        race.PlaceItem(race.boxPrefab, 0, 20);
        Assert.True(RaceScene.RunUntil(() => race.endNormal.IsShow(), 1200));

        // Once the race is over, replay asks nothing.
        Click(race.endNormal.rePlayBtn);
        Assert.False(race.messageBox.IsShow());
        Frames(1);
        Assert.True(hallBuilt);
        Assert.Equal(1f, Time.timeScale);

        // The hall chooses another racer and starts the next race: with that racer, from nothing, in the middle
        // lane, its first box the big boost again.
        RacerDataManager.AddAndUpdateOwnRacerList(2, 0);
        RacerDataManager.SetCurrentRacer(2);
        race = new RaceScene();
        Assert.Equal(2, RacerPlayerInfo.GetUseRacer().id);
        Assert.Equal(0, NormalRaceInfo.currentScore);
        Assert.False(NormalRaceInfo.isEndGame);
        Assert.False(EndNormalInfo.isShowEnd);
        race.RunCountdown();
        Assert.Equal(Vector3.zero, race.PlayerPosition);
        race.PlaceItem(race.boxPrefab, 0, 20);
        Assert.True(RaceScene.RunUntil(() => yyBuffManager.instance.ExistsBuffOfType(EBuffType.BT_InBIgBoostState), 30));
    }

    [Fact]
    public void J32_TheEndOfTheRaceGrantsGoldAndExperienceAndRecordsTheBestScore()
    {
        using IDisposable server = Server();
        bool hallBuilt = false;
        UnityHost.RegisterLevel(1, "Garage", () => hallBuilt = true);
        var race = new RaceScene();
        race.RunCountdown();
        race.PlaceItem(race.coinPrefab, 0, 20);
        Frames(150);
        Assert.Equal(1, NormalRaceInfo.getGoldNumber);
        int gold = DataManager.getUserData().GoldNumber;
        int exp = ExpDataManager.GetTotalExp();

        // Ending the race pauses it at once, then uploads before showing the panel.
        race.panels.ShowEndGame();
        long score = NormalRaceInfo.currentScore;
        Assert.Equal(0f, Time.timeScale);
        RunUntil(() => race.endNormal.IsShow());
        // The panel comes after the upload: the server has the race's score and gold with their bonuses.
        JsonObject upload = Assert.Single(GameServerHost.Scores);
        Assert.Equal(UserAddition.ScoreAdd(score).ToString(), (string)upload["score"]);
        // The sixth comma-separated field of the match record holds the gold with its bonus.
        Assert.Equal(UserAddition.GoldAdd(1).ToString(), ((string)upload["match"]).Split(',')[5]);

        Assert.Equal(UserAddition.ScoreAdd(score), EndNormalInfo.totalScore);
        Assert.Equal(UserAddition.GoldAdd(1), EndNormalInfo.getGold);
        // Experience comes from the total score with its bonus, and then has its own bonus
        // applied.
        Assert.Equal(UserAddition.ExpAdd(ExpDataManager.GetExpByScore(EndNormalInfo.totalScore)), EndNormalInfo.getExp);
        Assert.Equal(gold + EndNormalInfo.getGold, DataManager.getUserData().GoldNumber);
        Assert.Equal(score, LoadDataManager.GetBestScore());
        // The experience bar fills, then the experience is added.
        Assert.True(RaceScene.RunUntil(() => ExpDataManager.GetTotalExp() > exp, 120));
        Assert.Equal(exp + EndNormalInfo.getExp, ExpDataManager.GetTotalExp());
        int getGold = EndNormalInfo.getGold, getExp = EndNormalInfo.getExp;

        // The end panel's garage button goes back to the hall, through the same prompt as the pause panel's.
        Click(race.endNormal.garageBtn);
        Assert.True(race.messageBox.IsShow());
        Click(race.messageBox.okButton.gameObject);
        Frames(1);
        Assert.True(hallBuilt);
        Assert.Equal(1, Application.loadedLevel);

        // Relaunch and Boot reload the saved data, so the gold, experience and best score must
        // have been written to storage, not only held in memory.
        Relaunch();
        Boot();
        Assert.Equal(gold + getGold, DataManager.getUserData().GoldNumber);
        Assert.Equal(exp + getExp, ExpDataManager.GetTotalExp());
        Assert.Equal(score, LoadDataManager.GetBestScore());
    }

    [Fact]
    public void J32_ReachingTheNextLevelShowsTheLevelUpPanelWithTheLevelsAwardsAndGrantsThem()
    {
        var race = new RaceScene();
        ExpInfo next = ExpDataManager.GetNextExpInfo();
        AccountInfo account = DataManager.GetAccountInfo();
        // Setting experience one below the next level's minimum means any experience the race
        // gives reaches that level.
        account.exp = next.minExp - 1;
        DataManager.SetAccountInfo(account, true);
        race.RunCountdown();
        Frames(150);
        int gold = DataManager.getUserData().GoldNumber;

        race.panels.ShowEndGame();
        Assert.True(RaceScene.RunUntil(() => race.levelUp.gameObject.activeSelf, 200));
        Assert.True(EndNormalInfo.getExp > 1);
        Assert.Equal(next.level, DataManager.GetAccountInfo().levelInt);
        Assert.Equal(next.level.ToString(), race.endNormal.curLevel.text);
        Assert.True(race.endNormal.transform.Find("LevelUpBar").gameObject.activeSelf);
        Assert.Equal(next.awards.Count, race.levelUp.awardGrid.transform.childCount);
        // Gold grows by both the race's gold and the gold awards of the new level.
        Assert.Equal(gold + EndNormalInfo.getGold + next.awards.Where(a => a.type == AwardType.Gold).Sum(a => a.number),
            DataManager.getUserData().GoldNumber);

        Click(race.levelUp.sureBtn);
        Assert.False(race.levelUp.gameObject.activeSelf);
    }

    /// <summary>The server stand-in on a free loopback port, with the game's URL setting pointing at it until disposed.</summary>
    static IDisposable Server()
    {
        // Binding to port 0 lets the system pick a free port; the listener is stopped so that the
        // server can bind that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        IDisposable server = GameServerHost.Start(port);
        // Points the game's server URL setting at the local server.
        Environment.SetEnvironmentVariable(GameServerHost.UrlSetting, GameServerHost.Address);
        return new Stop(server);
    }

    /// <summary>
    /// Clears the URL setting before stopping the server, so later tests don't inherit an address
    /// with nothing behind it.
    /// </summary>
    sealed class Stop : IDisposable
    {
        readonly IDisposable server;
        public Stop(IDisposable server) { this.server = server; }
        public void Dispose()
        {
            Environment.SetEnvironmentVariable(GameServerHost.UrlSetting, null);
            server.Dispose();
        }
    }
}
