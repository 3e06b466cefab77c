/*
 * Runs a 3-2-1 countdown on one sprite, popping each number to 1.5x scale and shrinking it back.
 * At race start a coroutine on scaled time ends with "go", then destroys the object and starts the
 * game. On resume from pause (isWithOutGo), a chain of tween-finished callbacks on unscaled time
 * skips "go" and calls ContinueGame. The static instance marks a countdown in progress for other
 * panels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class PanelReady : MonoBehaviour
{
    public static PanelReady instance;

    public UISprite sprite;
    public bool isWithOutGo;
    /// <summary>
    /// Length in seconds of the step just started; the coroutine also waits for this long.
    /// </summary>
    internal float current;
    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        if (isWithOutGo)
        {
            CountDownWithOutGo();
        }
        else
        {
            StartCoroutine(CountDown());
            // Runs after the coroutine's first step, so the "num3" pop has already begun when this
            // is sent.
            NormalRaceInfo.NotifyStartCountDown();
        }

    }

    /// <summary>
    /// Also runs when Destroy ends the countdown, which makes pausing possible again.
    /// </summary>
    void OnDisable()
    {
        instance = null;
    }

    void CountDownWithOutGo()
    {
        sprite.spriteName = "num3";
        sprite.MakePixelPerfect();
        TweenScale ts =  TweenScale.Begin(this.gameObject, 0.1f, new Vector3(1.5f, 1.5f, 1.5f));
        // Time.timeScale is 0 while paused, so only an unscaled tween can finish and advance the
        // chain.
        ts.ignoreTimeScale = true;
        current = 0.1f;
        curentNum = 0;
        // The callback is registered once. The chain advances because each later TweenScale.Begin
        // on this object reuses the same tween, which keeps it.
        ts.AddOnFinished(new EventDelegate.Callback(Ts1Finish));
    }

    /// <summary>
    /// Steps: 0 shrinks over 0.8 s, 1 pops "num2", 2 shrinks, 3 pops "num1", 4 shrinks, -1 destroys
    /// and resumes. That totals 2.7 s of real time.
    /// </summary>
    int curentNum = 0;
    private void Ts1Finish() 
    {
        if (curentNum == 0)
        {
            TweenScale ts = TweenScale.Begin(this.gameObject, 0.8f, Vector3.one);
            ts.ignoreTimeScale = true;
            current = 0.8f;
            curentNum = 1;
        }
        else if (curentNum == 1)
        {
            sprite.spriteName = "num2";
            sprite.MakePixelPerfect();
            TweenScale ts = TweenScale.Begin(this.gameObject, 0.1f, new Vector3(1.5f, 1.5f, 1.5f));
            ts.ignoreTimeScale = true;
            current = 0.1f;
            curentNum = 2;
        }
        else if (curentNum == 2)
        {
            TweenScale ts = TweenScale.Begin(this.gameObject, 0.8f, Vector3.one);
            ts.ignoreTimeScale = true;
            current = 0.8f;
            curentNum = 3;
        }
        else if (curentNum == 3)
        {
            TweenScale ts = TweenScale.Begin(this.gameObject, 0.1f, new Vector3(1.5f, 1.5f, 1.5f));
            ts.ignoreTimeScale = true;
            current = 0.1f;
            curentNum = 4;
            sprite.spriteName = "num1";
            sprite.MakePixelPerfect();
        }
        else if (curentNum == 4)
        {
            TweenScale ts = TweenScale.Begin(this.gameObject, 0.8f, Vector3.one);
            ts.ignoreTimeScale = true;
            curentNum = -1;
        }
        else if (curentNum == -1)
        {
            UnityEngine.Object.Destroy(this.gameObject);
            NormalRaceInfo.ContinueGame();
        }
    }

    IEnumerator CountDown()
    {
        //num3
        sprite.spriteName = "num3";
        sprite.MakePixelPerfect();
        TweenScale ts = TweenScale.Begin(this.gameObject, 0.1f, new Vector3(1.5f, 1.5f, 1.5f));
        ts.ignoreTimeScale = false;
        current = 0.1f;
        // Waits use scaled time. Each image takes a 0.1 s pop and a 0.8 s hold, so 3, 2, 1 and
        // "go" take 3.6 s at time scale 1.
        yield return new WaitForSeconds(current);
        ts = TweenScale.Begin(this.gameObject, 0.1f, Vector3.one);
        ts.ignoreTimeScale = false;
        current = 0.8f;
        yield return new WaitForSeconds(current);
        //num2
        sprite.spriteName = "num2";
        sprite.MakePixelPerfect();
        ts = TweenScale.Begin(this.gameObject, 0.1f, new Vector3(1.5f, 1.5f, 1.5f));
        ts.ignoreTimeScale = false;
        current = 0.1f; 
        yield return new WaitForSeconds(current);
        ts = TweenScale.Begin(this.gameObject, 0.1f, Vector3.one);
        ts.ignoreTimeScale = false;
        current = 0.8f;
        yield return new WaitForSeconds(current);

        //num1
        sprite.spriteName = "num1";
        sprite.MakePixelPerfect();
        ts = TweenScale.Begin(this.gameObject, 0.1f, new Vector3(1.5f, 1.5f, 1.5f));
        ts.ignoreTimeScale = false;
        current = 0.1f;
        yield return new WaitForSeconds(current);
        ts = TweenScale.Begin(this.gameObject, 0.1f, Vector3.one);
        ts.ignoreTimeScale = false;
        current = 0.8f;
        yield return new WaitForSeconds(current);

        //num0 -> go
        sprite.spriteName = "go";
        sprite.MakePixelPerfect();
        ts = TweenScale.Begin(this.gameObject, 0.1f, new Vector3(1.5f, 1.5f, 1.5f));
        ts.ignoreTimeScale = false;
        current = 0.1f;
        yield return new WaitForSeconds(current);
        ts = TweenScale.Begin(this.gameObject, 0.1f, Vector3.one);
        ts.ignoreTimeScale = false;
        current = 0.8f;
        yield return new WaitForSeconds(current);

        UnityEngine.Object.Destroy(this.gameObject);
        NormalRaceInfo.StartGame();
    }
}
