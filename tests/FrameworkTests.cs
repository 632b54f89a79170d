using System;
using System.Collections.Generic;
using System.IO;
using ELROREL.Core;
using ELROREL.Core.Tool;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A screen for the UI buffer tests; counts its Init and Dispose calls.
    /// </summary>
    public class FwTestUI : UIBase
    {
        public static int inits;
        public static int disposes;

        public override void Init()
        {
            inits++;
        }

        public override void Reset()
        {
        }

        public override void Dispose()
        {
            disposes++;
        }
    }

    /// <summary>
    /// The framework replacement (stubs/Engine/ELROREL): timers, state machines, the UI buffer, dialogs,
    /// the scene switch and the managers, stepped through the engine stand-in's loop.
    /// </summary>
    [Collection("Engine")]
    public class FrameworkTests : IDisposable
    {
        private enum Sid { A, B }
        private enum Tid { ToB, ToA, Unmapped }

        private class LogState : FSMState<Tid, Sid>
        {
            private readonly List<string> _log;

            public LogState(Sid sid, List<string> log)
            {
                id = sid;
                _log = log;
            }

            public override void Enter() { _log.Add("enter " + id); }
            public override void Execute(float deltaTime) { _log.Add("execute " + id); }
            public override void Exit() { _log.Add("exit " + id); }
            public override bool MessageHandler(FSMMessage message) { return false; }
        }

        private readonly string _oldRoot = Resources.root;
        private readonly string _root = Path.Combine(Path.GetTempPath(), "fwtests-" + Guid.NewGuid().ToString("N"));

        public FrameworkTests()
        {
            Host.Reset();
            Directory.CreateDirectory(Path.Combine(_root, "UI"));
            File.WriteAllText(Path.Combine(_root, "UI", "FwTestUI.json"), "{ \"name\": \"FwTestUI\", \"components\": { \"FwTestUI\": {} } }");
            Resources.root = _root;
            FwTestUI.inits = 0;
            FwTestUI.disposes = 0;
        }

        public void Dispose()
        {
            Resources.root = _oldRoot;
            AudioListener.volume = 1f;
            Host.Reset();
            Directory.Delete(_root, true);
        }

        [Fact]
        public void TimerFiresEveryIntervalForItsRepeatCount()
        {
            TimerManager tm = new TimerManager();
            int once = 0, thrice = 0;
            tm.Regist(t => once++, 1f);
            tm.Regist(t => thrice++, 0.5f, 3);
            for (int i = 0; i < 200; i++)
            {
                tm.Update(0.02f);
            }
            Assert.Equal(1, once);
            Assert.Equal(3, thrice);
        }

        [Fact]
        public void EndlessTimerRunsUntilStoppedAndRemoveAllStopsEverything()
        {
            TimerManager tm = new TimerManager();
            int count = 0, other = 0;
            tm.Regist(t =>
            {
                if (++count == 3)
                {
                    t.state = TimerStateType.Stop;
                }
            }, 1f, -1, TimerStateType.Normal);
            Timer kept = tm.Regist(new Timer(t => other++, 1f, -1, TimerStateType.Normal));
            for (int i = 0; i < 500; i++)
            {
                tm.Update(0.02f);
            }
            Assert.Equal(3, count);
            Assert.Equal(10, other);
            tm.RemoveAll();
            Assert.Equal(TimerStateType.Stop, kept.state);
            tm.Update(5f);
            Assert.Equal(10, other);
        }

        [Fact]
        public void TimeManagerTimersRunWhileTimeIsPaused()
        {
            int fired = 0;
            gbb.GetTimeManager.timerManager.Regist(t => fired++, 1f, -1);
            Time.timeScale = 0f;
            Host.Run(2.1f);
            Assert.Equal(2, fired);
        }

        [Fact]
        public void StateMachineFollowsMappedTransitionsAndIgnoresOthers()
        {
            List<string> log = new List<string>();
            LogState a = new LogState(Sid.A, log);
            LogState b = new LogState(Sid.B, log);
            LogState global = new LogState(Sid.A, log);
            a.AddTransition(Tid.ToB, Sid.B);
            b.AddTransition(Tid.ToA, Sid.A);
            FSMSystem<LogState, Tid, Sid> fsm = new FSMSystem<LogState, Tid, Sid>();
            fsm.AddState(a);
            fsm.AddState(b);
            fsm.currentState = a;
            fsm.PerformTransition(Tid.Unmapped);
            fsm.PerformTransition(Tid.ToA);
            Assert.Same(a, fsm.currentState);
            Assert.Empty(log);

            fsm.PerformTransition(Tid.ToB);
            Assert.Equal(new[] { "exit A", "enter B" }, log);
            Assert.Equal(Sid.B, fsm.currentState.ID);

            log.Clear();
            fsm.globalState = global;
            fsm.Update(0.02f);
            Assert.Equal(new[] { "execute A", "execute B" }, log);

            log.Clear();
            fsm.ChangeCurrentState(Sid.B);
            Assert.Equal(new[] { "exit B", "enter B" }, log);
        }

        [Fact]
        public void UIBufferInitsOnceAndDisposesOnClear()
        {
            UIManager ui = gbb.GetUIManager;
            GameObject first = ui.OpenUI("FwTestUI");
            Assert.Equal(1, FwTestUI.inits);
            Assert.Same(ui.transform, first.transform.parent);

            ui.CloseUI(first);
            Assert.False(first.activeSelf);
            FwTestUI again = ui.OpenUI<FwTestUI>("FwTestUI");
            Assert.Same(first, again.gameObject);
            Assert.True(first.activeSelf);
            Assert.Equal(1, FwTestUI.inits);

            ui.CloseUIAndClearUIBuffer(first);
            Assert.Equal(1, FwTestUI.disposes);
            Host.Step();
            Assert.True(first == null);
            Assert.Equal(1, FwTestUI.disposes);

            GameObject second = ui.OpenUI("FwTestUI");
            Assert.NotSame(first, second);
            Assert.Equal(2, FwTestUI.inits);
        }

        [Fact]
        public void DialogButtonsCallBackAndClose()
        {
            int ok = 0, confirmed = 0;
            ELROREL.UI.UIAlert alert = gbb.GetUIManager.Alert();
            alert.Show("hello", () => ok++);
            Assert.Equal("hello", alert.lab_Text.text);
            UIEventListener.Press(alert.but_OK);
            Assert.Equal(1, ok);

            ELROREL.UI.UIConfirm cancelled = gbb.GetUIManager.Confirm();
            cancelled.Show("sure?", () => confirmed++);
            UIEventListener.Press(cancelled.but_Cancel);
            ELROREL.UI.UIConfirm accepted = gbb.GetUIManager.Confirm();
            accepted.Show("sure?", () => confirmed++);
            UIEventListener.Press(accepted.but_OK);
            Host.Step();
            Assert.Equal(1, confirmed);
            Assert.True(alert == null && cancelled == null && accepted == null);
        }

        [Fact]
        public void SwitchSceneCoversThenLoadHelperLoadsAndManagersSurvive()
        {
            int built = 0;
            bool loaded = false, covered = false, uncovered = false;
            Host.RegisterScene("Map", () => built++);
            UIManager ui = gbb.GetUIManager;
            ELROREL.Core.Manager.TimeManager time = gbb.GetTimeManager;
            ui.SwitchScene().Play(0, () =>
            {
                covered = true;
                LoadHelper.LoadScene("Map", () => loaded = built == 1);
            });
            Host.Run(0.4f);
            Assert.False(covered);
            Host.Run(0.2f);
            Assert.True(covered);
            Assert.Equal(1f, ui.SwitchScene().alpha);
            Host.Run(0.1f);
            Assert.True(loaded);
            Assert.Same(ui, gbb.GetUIManager);
            Assert.Same(time, gbb.GetTimeManager);

            ui.SwitchScene().Play(1, () => uncovered = true);
            Host.Run(0.6f);
            Assert.True(uncovered);
            Assert.False(ui.SwitchScene().cover.activeSelf);
            Assert.Empty(Host.exceptions);
        }

        [Fact]
        public void SoundEffectsPlayUnlessMutedAndClearStopsThem()
        {
            AudioClip clip = new AudioClip();
            gbb.GetSoundManager.PlayEF(clip, gbb.GetRandomPitch(0.2f), 0.5f);
            AudioSource source = gbb.GetSoundManager.GetComponent<AudioSource>();
            Assert.True(source.isPlaying);
            Assert.InRange(source.pitch, 0.8f, 1.2f);
            Assert.Equal(0.5f, source.volume);
            gbb.GetSoundManager.ClearEF();
            Assert.False(source.isPlaying);

            AudioListener.volume = 0f;
            gbb.GetSoundManager.PlayEF(clip);
            Assert.False(source.isPlaying);
        }
    }
}
