/*
 * Checks that each DOTweenCYInstruction yield instruction holds a coroutine until its tween event
 * and then releases it. A one-second DOMove tween is paired with an instruction and a predicate
 * for the same event. The harness is stepped 0.02 seconds at a time, and the step count at which
 * the event is first seen is compared with the expected timing.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Xunit;

public class TweenWaitTests : GameTest
{
    class Waiter : MonoBehaviour
    {
        public bool resumed;

        public IEnumerator Wait(CustomYieldInstruction wait)
        {
            yield return wait;
            resumed = true;
        }
    }

    [Theory]
    [InlineData("start")]
    [InlineData("completion")]
    [InlineData("kill")]
    [InlineData("position")]
    [InlineData("loops")]
    public void CoroutineWaitingOnATweenResumesWhenItHappens(string kind)
    {
        var target = new GameObject("Target");
        var waiter = new GameObject("Waiter").AddComponent<Waiter>();
        var tween = target.transform.DOMove(new Vector3(10, 0, 0), 1f);
        // Each arm pairs an instruction with a check of the matching tween state. The last arm
        // casts both parts explicitly so the switch has a common tuple type.
        var (wait, happened) = kind switch
        {
            "start" => (new DOTweenCYInstruction.WaitForStart(tween), () => tween.playedOnce),
            "completion" => (new DOTweenCYInstruction.WaitForCompletion(tween), tween.IsComplete),
            "kill" => (new DOTweenCYInstruction.WaitForKill(tween), () => !tween.active),
            "position" => (new DOTweenCYInstruction.WaitForPosition(tween, 0.5f), () => tween.position >= 0.5f),
            _ => ((CustomYieldInstruction)new DOTweenCYInstruction.WaitForElapsedLoops(tween, 1), (Func<bool>)(() => tween.CompletedLoops() >= 1)),
        };
        waiter.StartCoroutine(waiter.Wait(wait));
        int happenedAt = -1;
        for (int i = 0; i < 60 && !waiter.resumed; i++)
        {
            // Destroying the target at step 20 kills its tween, which is why kill is expected at
            // step 21.
            if (kind == "kill" && i == 20) UnityEngine.Object.Destroy(target);
            Run("wait 0.02");
            // A resume seen after a step is accepted only if the event was recorded on an earlier
            // step.
            Assert.True(!waiter.resumed || happenedAt >= 0);
            if (happenedAt < 0 && happened()) happenedAt = i;
        }
        Assert.True(waiter.resumed);
        // At 0.02 seconds per step, start is seen on step 1, half position on step 25 (0.5 s),
        // completion and the first elapsed loop on step 50 (1 s), and kill on step 21.
        Assert.Equal(kind == "start" ? 1 : kind == "position" ? 25 : kind == "kill" ? 21 : 50, happenedAt + 1);
    }
}
