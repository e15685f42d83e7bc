/*
 * Runs a short cutscene that waits for the player to land, freezes them and turns them toward
 * Target, pans the camera there, fires a listen-node event carrying Tag, holds for PauseDuration
 * seconds, then hands the camera back to the player. Timeline is a coroutine: each yield return
 * null waits one frame and Coroutine.Wait pauses for the given seconds. When Target is null, the
 * camera pan, event and pause are skipped, but the sound hook still runs and the player still
 * leaves the cutscene.
 */
using System.Collections;
using Dad;
using DadQuest.src.player;
using System;
using DadQuest.src.levelgeneration;
namespace DadQuest.src.cutscenes
{
    public class NewPathOpened : Sequence
    {
        public DQGameObject Target;
        public float PauseDuration;
        public string Tag;

        public NewPathOpened(string _tag, DQGameObject _target, float _pauseDuration = 2)
        {
            Target = _target;
            PauseDuration = _pauseDuration;
            Tag = _tag;
        }
        protected override IEnumerator Timeline()
        {
            var cameraManager = LevelManager.CurrentLevelScene.CameraControl;
            var player = PlayerManager.Player;

            // The cutscene does not begin while the player is airborne; this loop yields one frame
            // at a time until OnGround is true.
            while (!player.OnGround)
            {
                yield return null;
            }
            PlayerManager.PlayerEnterCutscene(false);
            yield return Coroutine.Wait(.5f);
            PlayerManager.TurnPlayerTowardsObject(Target);
            yield return Coroutine.Wait(.5f);

            if (Target != null)
            {
                cameraManager.ChangeTarget(Target, 4);
                // Holds the sequence until AtTarget(50) reports true, so the sound and event fire
                // only once the pan has settled.
                while (!cameraManager.AtTarget(50))
                {
                    yield return null;
                }
                PlayNewPathSFX();
                EventManager.FireEvent(new events.ListenNodeEvent(events.EventType.ListenNodeEvent, Tag));
                yield return Coroutine.Wait(PauseDuration);
                // The camera goes back to the player at the player's own follow speed, not the
                // speed of 4 used for the pan.
                cameraManager.ChangeTarget(LevelManager.CurrentLevelScene.Player, LevelManager.CurrentLevelScene.Player.Stats.CameraFollowSpeed);
            }
            else
                PlayNewPathSFX();
            PlayerManager.PlayerExitCutscene();
        }
        private void PlayNewPathSFX()
        {
            Console.WriteLine("PATH OPENED YO");

        }
    }
}
