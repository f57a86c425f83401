/*
 * Custom yield instructions that let a coroutine wait on a DOTween tween. Unity polls keepWaiting
 * each frame and resumes the coroutine once it returns false. Each instruction also stops waiting
 * when the tween is no longer active, so a killed tween releases the coroutine.
 */
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenCYInstruction
    { 
        public class WaitForCompletion : CustomYieldInstruction
        {
            readonly Tween t;

            public WaitForCompletion(Tween tween) { t = tween; }

            public override bool keepWaiting
            {
                get { return t.active && !t.IsComplete(); }
            }
        }

        public class WaitForRewind : CustomYieldInstruction
        {
            readonly Tween t;


            public WaitForRewind(Tween tween) { t = tween; }

            public override bool keepWaiting
            {
                get
                {
                    // Resumes after the tween has played once and position*(CompletedLoops()+1)
                    // has reached zero or below.
                    return t.active && (!t.playedOnce || t.position * (t.CompletedLoops() + 1) > 0);
                }
            }
        }

        public class WaitForKill : CustomYieldInstruction
        {
            readonly Tween t;
            public WaitForKill(Tween tween) { t = tween; }

            public override bool keepWaiting
            {
                get { return t.active; }
            }
        }

		public class WaitForElapsedLoops : CustomYieldInstruction
        {
            readonly Tween t;
            readonly int elapsedLoops;

            public WaitForElapsedLoops(Tween tween, int elapsedLoops)
            {
                t = tween;
                this.elapsedLoops = elapsedLoops;
            }

            public override bool keepWaiting
            {
                // Resumes once CompletedLoops() reaches elapsedLoops; with elapsedLoops 0 it
                // resumes at once.
                get { return t.active && t.CompletedLoops() < elapsedLoops; }
            }
        }

        public class WaitForPosition : CustomYieldInstruction
        {
            readonly Tween t;
            readonly float position;

            public WaitForPosition(Tween tween, float position)
            {
                t = tween;
                this.position = position;
            }

            public override bool keepWaiting
            {
                // Example: position 0.5 after one completed loop gives 0.5*2 = 1.0, so a target of
                // 1.2 keeps waiting.
                get { return t.active && t.position * (t.CompletedLoops() + 1) < position; }
            }
        }

        public class WaitForStart : CustomYieldInstruction
        {
            readonly Tween t;
            public WaitForStart(Tween tween) { t = tween; }

            public override bool keepWaiting
            {
                get { return t.active && !t.playedOnce; }
            }
        }
    }
}
