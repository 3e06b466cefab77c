using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The race jobs J25-J32, each driven through the race scene's own objects (RaceScene): the countdown of
/// PanelReady and yyGameUIAdapter, the keys and buttons PanelInGame reads, the in-game panels and buttons.
/// </summary>
public class RaceTests : GameTest
{
    const float Dt = 1f / 30;

    [Fact]
    public void J25_AfterTheCountdownTheCarSpeedsUpAndCountsDistanceScoreAndFuel()
    {
        var race = new RaceScene();
        Frames(60);
        // Held at the start speed, with no score and a full tank, until BeginAccel lets it go.
        Assert.False(race.player.StartAccel);
        Assert.Equal(race.player.initialVecolity, race.player.Velocity.z);
        Assert.Equal(0, NormalRaceInfo.currentScore);
        Assert.Equal(1f, NormalRaceInfo.currentGas);

        race.RunCountdown();
        float speed = race.player.Velocity.z;
        double meters = yyRoadManager.instance.meterAge;
        long score = NormalRaceInfo.currentScore;
        float gas = NormalRaceInfo.currentGas;
        Frames(300);

        Assert.True(race.player.Velocity.z > speed + 3);
        Assert.InRange(yyRoadManager.instance.meterAge - meters, speed * 10, race.player.Velocity.z * 10);
        Assert.Equal(0f, race.PlayerPosition.z);
        Assert.InRange(NormalRaceInfo.currentScore - score, 2 * 300, 4 * 300);
        Assert.Equal(NormalRaceInfo.currentScore, NormalRaceInfo.GetScore(ScoreType.Normal));
        Assert.Equal(gas - 10 * RacerPlayerInfo.GetCarEcoGas() / race.player.oilCapacity, NormalRaceInfo.currentGas, 3);
        // The road keeps three 300 m tiles; the one under the car is the one the distance reached.
        Assert.Equal(3, yyRoadManager.instance.transform.childCount);
        int tileStart = (int)((yyRoadManager.instance.meterAge + 50) / 300) * 300;
        Assert.Equal(tileStart, yyRoadManager.instance.GetRoadTileByZ(0).startDistanceOfTile);
    }

    [Fact]
    public void J26_SteeringMovesTheCarOneLaneAndAJumpLiftsItUntilItLands()
    {
        var race = new RaceScene();
        race.RunCountdown();

        UnityHost.SetKey(KeyCode.A, true);
        Frames(1);
        UnityHost.SetKey(KeyCode.A, false);
        Frames(30);
        Assert.Equal(-5f, race.PlayerPosition.x);

        race.inGame.rightButton.SendMessage("OnPress", true);
        Frames(1);
        race.inGame.rightButton.SendMessage("OnPress", false);
        Frames(30);
        Assert.Equal(0f, race.PlayerPosition.x);

        GameObject jump = race.inGame.jumpButton.gameObject;
        UIEventListener.Get(jump).onPress(jump, true);
        Frames(10);
        Assert.True(race.player.isJumping);
        Assert.True(race.PlayerPosition.y > 1);
        // No steering in the air.
        UnityHost.SetKey(KeyCode.A, true);
        Frames(1);
        UnityHost.SetKey(KeyCode.A, false);
        Assert.True(RaceScene.RunUntil(() => !race.player.isJumping, 60));
        Assert.Equal(Vector3.zero, race.PlayerPosition);
    }

    [Fact]
    public void J27_HittingAnNpcFromBehindExchangesSpeedAsTheCollisionCodeComputes()
    {
        var race = new RaceScene();
        race.RunCountdown();
        yyNPCVehicle npc = race.PlaceNpc(0, 30);
        yyRigidbody self = race.player.GetComponent<yyRigidbody>();
        yyRigidbody other = npc.GetComponent<yyRigidbody>();

        float v1 = 0, v2 = 0;
        Assert.True(RaceScene.RunUntil(() =>
        {
            bool hit = self.velocity.z < v1 - 1;
            if (!hit) { v1 = self.velocity.z; v2 = other.velocity.z; }
            return hit;
        }, 90));

        Assert.Equal(300f, other.mass);
        float mid = (self.mass * v1 + other.mass * v2) / (self.mass + other.mass);
        float player = Mathf.Max(mid + (mid - v1) * 0.5f, 0) + (race.player.curAccel + race.player.curAdditionAccel) * Dt;
        float car = Mathf.Max(mid + (mid - v2) * 0.5f, 0);
        car += (npc.maxSpeed - car) * Dt;
        Assert.Equal(player, self.velocity.z, 3);
        Assert.Equal(car, other.velocity.z, 3);
    }

    [Fact]
    public void J28_ACoinAddsGoldABoxGivesItsBuffForItsTimeAndAStationRefills()
    {
        var race = new RaceScene();
        race.RunCountdown();

        GameObject coin = race.PlaceItem(race.coinPrefab, 0, 20);
        Assert.True(RaceScene.RunUntil(() => NormalRaceInfo.getGoldNumber == 1, 30));
        Frames(1);
        Assert.True(coin == null);

        // The first box of a race is always the big boost, for the racer's bonus plus its BoxBuffsConfig time.
        race.PlaceItem(race.boxPrefab, 0, 20);
        yyBuffManager buffs = yyBuffManager.instance;
        Assert.True(RaceScene.RunUntil(() => buffs.ExistsBuffOfType(EBuffType.BT_InBIgBoostState), 30));
        float time = RacerPlayerInfo.GetBigBoostDex() + kkAllocSpecialtSation.GetBuffBaseTime(2);
        Assert.True(time > 1);
        Assert.InRange(buffs.FindItemOfType(EBuffType.BT_InBIgBoostState).timeRemainder, time - 2 * Dt, time);
        Assert.Equal(1, NormalRaceInfo.powerUps[(int)PowerType.BigBoost]);
        Frames((int)(time * 30) - 2);
        Assert.True(buffs.ExistsBuffOfType(EBuffType.BT_InBIgBoostState));
        Frames(2);
        Assert.False(buffs.ExistsBuffOfType(EBuffType.BT_InBIgBoostState));

        Assert.True(RaceScene.RunUntil(() => NormalRaceInfo.currentGas < 0.6f, 300));
        race.PlaceItem(race.stationPrefab, 0, 20);
        float gas = NormalRaceInfo.currentGas;
        Assert.True(RaceScene.RunUntil(() =>
        {
            bool refilled = NormalRaceInfo.currentGas > gas + 0.1f;
            if (!refilled) gas = NormalRaceInfo.currentGas;
            return refilled;
        }, 30));
        Assert.Equal(gas + 0.4f - RacerPlayerInfo.GetCarEcoGas() * Dt / race.player.oilCapacity, NormalRaceInfo.currentGas, 3);
        Assert.True(NormalRaceInfo.GetScore(ScoreType.GasStation) > 0);
    }

    [Fact]
    public void J29_PassingCloseToNpcsCountsNearMissesAndBuildsACombo()
    {
        var race = new RaceScene();
        race.RunCountdown();
        race.PlaceNpc(5, 15);
        race.PlaceNpc(-5, 30);

        Assert.True(RaceScene.RunUntil(() => NormalRaceInfo.thrillingTimes == 2, 90));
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

        Assert.True(RaceScene.RunUntil(() => race.addGas.IsShow(), 900));
        Assert.Equal(0f, NormalRaceInfo.currentGas);
        Assert.Equal(0f, NormalRaceInfo.currentSpeed);
        Assert.True(NormalRaceInfo.isShowAddGas);
        Assert.False(EndNormalInfo.isShowEnd);
        // Too little gold for the first refill: the offer moves on to the diamond price.
        Assert.EndsWith("\n" + PayConstants.Cost.ADD_GAS_2, race.addGas.costNumber.text);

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
        int diamonds = DataManager.getUserData().DiamondNumber;

        Click(race.addGas.addGasButton.gameObject);
        Assert.False(race.addGas.IsShow());
        Assert.Equal(diamonds - PayConstants.Cost.ADD_GAS_2, DataManager.getUserData().DiamondNumber);
        Assert.Equal(0.4f, NormalRaceInfo.currentGas, 3);
        Frames(30);
        Assert.True(NormalRaceInfo.currentSpeed > 0);
        Assert.False(NormalRaceInfo.isShowAddGas);
        Assert.False(NormalRaceInfo.isEndGame);
    }

    [Fact]
    public void J31_PauseFreezesTheRaceContinueResumesItAndReturnToHallLoadsTheHall()
    {
        bool hallBuilt = false;
        UnityHost.RegisterLevel(1, "Garage", () => hallBuilt = true);
        var race = new RaceScene();
        race.RunCountdown();

        Click(race.buttons.pauseButton.gameObject);
        Assert.Equal(0f, Time.timeScale);
        double meters = yyRoadManager.instance.meterAge;
        Frames(30);
        Assert.Equal(meters, yyRoadManager.instance.meterAge);

        race.pause.ContinueGameClick();
        Assert.True(RaceScene.RunUntil(() => Time.timeScale == 1, 120));
        Frames(1);
        Assert.True(yyRoadManager.instance.meterAge > meters);

        Click(race.buttons.pauseButton.gameObject);
        Click(race.pause.backHallButton);
        Assert.True(race.messageBox.IsShow());
        Click(race.messageBox.okButton.gameObject);
        Frames(1);
        Assert.True(hallBuilt);
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(yyPlayerVehicle.instance == null);
    }

    [Fact]
    public void J32_TheEndOfTheRaceGrantsGoldAndExperienceAndRecordsTheBestScore()
    {
        bool hallBuilt = false;
        UnityHost.RegisterLevel(1, "Garage", () => hallBuilt = true);
        var race = new RaceScene();
        race.RunCountdown();
        race.PlaceItem(race.coinPrefab, 0, 20);
        Frames(150);
        Assert.Equal(1, NormalRaceInfo.getGoldNumber);
        int gold = DataManager.getUserData().GoldNumber;
        int exp = ExpDataManager.GetTotalExp();

        race.panels.ShowEndGame();
        long score = NormalRaceInfo.currentScore;
        Assert.Equal(0f, Time.timeScale);
        Assert.True(RaceScene.RunUntil(() => race.endNormal.IsShow(), 30));

        Assert.Equal(UserAddition.ScoreAdd(score), EndNormalInfo.totalScore);
        Assert.Equal(UserAddition.GoldAdd(1), EndNormalInfo.getGold);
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

        Relaunch();
        Boot();
        Assert.Equal(gold + getGold, DataManager.getUserData().GoldNumber);
        Assert.Equal(exp + getExp, ExpDataManager.GetTotalExp());
        Assert.Equal(score, LoadDataManager.GetBestScore());
    }
}
