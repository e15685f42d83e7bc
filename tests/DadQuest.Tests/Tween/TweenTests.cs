/*
 * Tests tweens stepped through DadEngine.RunFrame: a started float tween with a delay and QuadOut
 * easing, and a ping-pong tween added straight to TweenManager that goes out and back within its
 * RunTime.
 */
using Dad;
using Dad.tween;
using Xunit;

namespace DadQuest.Tests.Tween
{
    public class TweenTests
    {
        [Fact]
        public void TweenWaitsItsDelayThenEasesToItsEndAtItsDuration()
        {
            TweenInstance<float> tween = new TweenInstance<float>(0f, 10f, 1f, Ease.QuadOut);
            int ends = 0;
            tween.OnEnd += delegate { ends++; };
            Dad.tween.Tween.StartFloat(tween, 0.25f);

            DadEngine.RunFrame(0.25f, false);
            // The 0.25 s delay uses up this whole frame, so the tween has not moved.
            Assert.Equal(0f, tween.Value);

            DadEngine.RunFrame(0.5f, false);
            // The tween is now 0.5 s into its 1 s duration. QuadOut gives 1 − (1 − 0.5)² = 0.75,
            // and 0.75 × 10 = 7.5.
            Assert.Equal(7.5f, tween.Value, 4);
            Assert.False(tween.Complete);

            DadEngine.RunFrame(0.5f, false);
            Assert.Equal(10f, tween.Value);
            Assert.True(tween.Complete);
            Assert.Equal(1, ends);

            DadEngine.RunFrame(0.5f, false);
            // Frames after the end raise OnEnd no more.
            Assert.Equal(1, ends);
        }

        [Fact]
        public void PingPongTweenGoesToItsEndAndBackWithinItsRunTime()
        {
            TweenInstance<float> tween = new TweenInstance<float>(0f);
            tween.RunTime = 1f;
            tween.From = 2f;
            tween.To = 4f;
            tween.PingPong = true;
            TweenManager.AddTween(tween);

            DadEngine.RunFrame(0.5f, false);
            // Half the RunTime reaches To, and time is still left for the way back.
            Assert.Equal(4f, tween.CurrentValue);
            Assert.True(tween.RunTimeLeft > 0f);

            DadEngine.RunFrame(0.5f, false);
            // The full RunTime brings the value back to From, with none left.
            Assert.Equal(2f, tween.CurrentValue);
            Assert.Equal(0f, tween.RunTimeLeft);
        }
    }
}
