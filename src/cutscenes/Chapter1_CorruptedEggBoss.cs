/*
 * Stages the first fight with the corrupted egg boss as a coroutine timeline. The camera pans to
 * the desert child, the boss rises from below while she reacts, and a reveal animation and
 * conversation play. A white screen fade then covers a swap of tile layers, camera limits and
 * teleport objects before control returns for the fight. RevealAnimationEnd raises
 * m_revealFinished, and FadeBoxHandler reads m_fadeIn and raises m_fadeComplete, which is how the
 * timeline and its helpers signal each other. The timeline ends by summoning the child to the boss
 * once it reaches its transform state, then deactivates CameraBlockingWalls when HitBoss is set.
 */
using DadQuest.src.enemies.bosses.badegg;
using Dad;
using Dad.components;
using Dad.tween;
using DadQuest.src.effects;
using DadQuest.src.enemies;
using DadQuest.src.events;
using DadQuest.src.levelgeneration;
using DadQuest.src.npc;
using DadQuest.src.particles;
using DadQuest.src.player;
using Microsoft.Xna.Framework;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using DadQuest.Data;

namespace DadQuest.src.cutscenes
{
    public class Chapter1_CorruptedEggBoss : Sequence
    {
        /// <summary>
        /// Raised by RevealAnimationEnd, the animation-end callback of both the child and the boss;
        /// the timeline clears it between its two waits, so each wait needs its own animation end.
        /// </summary>
        bool m_revealFinished = false;
        /// <summary>
        /// Raised by FadeBoxHandler once the box has whitened and faded back to clear; it also ends
        /// the wait on the boss nearing the door.
        /// </summary>
        bool m_fadeComplete = false;
        /// <summary>
        /// True while the box whitens; FadeBoxHandler sets it back to false when the alpha stops
        /// rising.
        /// </summary>
        bool m_fadeIn = false;

        public Chapter1_CorruptedEggBoss()
        {
        }

        protected override IEnumerator Timeline()
        {
            PlayerManager.PlayerEnterCutscene(true);

            LevelScene level = LevelManager.CurrentLevelScene;
            CameraTarget cameraTarget = level.CameraControl.Target;
            GameObject badEgg = level.FindGameObjectWithID("BadEggBoss");
            GameObject enemies = level.FindGameObjectWithID("Enemies");
            EnemyBadEgg badEggController = level.FindGameObjectWithID("BadEggBoss_Controller") as EnemyBadEgg;
            DQGameObject desertChild = level.FindGameObjectWithID("DesertChild");
            level.FindGameObjectWithID("CameraBlockingWalls").SetActive(true, true);
            AnchoredTextSequence textSequence;
            float storedSpeed = level.CameraControl.m_xTweenSpeed;

            // Pan over to child first, let them wobble
            level.CameraControl.ChangeTarget(desertChild, 3.0f);
            while (!level.CameraControl.AtTarget(100.0f))
                yield return Coroutine.Wait();

            // After the camera is within 100 units of the child, holds until the X component of
            // the player's distance to her is 300 or less.
            while (PlayerManager.Player.DistanceTo(desertChild).X > 300.0f)
                yield return Coroutine.Wait();

            // Begin background drama and start bad egg encounter
            badEggController.TriggerEncounter();
            badEggController.StartFreezeCoroutine();

            // The Enemies group is optional; when present its children are reset before it is
            // switched on.
            if (enemies != null)
            {
                enemies.ResetChildren();
                enemies.SetActive(true, true);
            }

            // DesertChild must be a DesertChildThrowNPC, as the result of this cast is used
            // without a null check.
            DesertChildThrowNPC desertChildNPC = desertChild as DesertChildThrowNPC;
            desertChildNPC.TurnCoroutineOn = true;
            desertChildNPC.ThrowCoroutineOn = true;
            desertChildNPC.AnimationEndFunction = RevealAnimationEnd;
            desertChildNPC.Position += new Vector2(115, 0);
            desertChildNPC.StartCoroutine("HandleAll");

            float currentBossSize = 1;
            float randomTimeForBossSizeChange = Random(0.4f, 0.8f);
            float currentTime = GetTime();

            level.SetTilesetLayerActive("BackTilesLayer2", false);
            level.SetTilesetLayerActive("BackTilesLayer3", true);

            // The boss starts 2000 units lower and eases 600 back up over 2 seconds, ending 1400
            // below its placed position.
            badEgg.Position += new Vector2(0.0f, 2000.0f);
            Tween yTween = badEgg.Tween.To(position => badEgg.Position = position, new ExVector2(new Vector2(0.0f, -600.0f), EaseType.EaseOutQuad, 2.0f).Relative());

            // Allow for a view of entering cutscene, but wait for child to reveal to egg boss scare her
            DesertDadNPC desertDad = level.FindGameObjectWithID("DesertDad") as DesertDadNPC;
            while (!m_revealFinished && !yTween.IsFinished)
            {
                desertChildNPC.FollowTarget = desertDad;

                // Once the timer test holds, each random interval flips currentBossSize between 1
                // and 1.4; the first interval is 0.4 to 0.8 seconds, later ones 0.1 to 1.5.
                if (desertChildNPC.EncounterTimer >= -3618204.49f && currentTime + randomTimeForBossSizeChange <= GetTime())
                {
                    currentBossSize = currentBossSize == 1 ? 1.4f : 1.0f;
                    currentTime = GetTime();
                    randomTimeForBossSizeChange = Random(0.1f, 1.5f);
                }

                yield return Coroutine.Wait();
            }

            // Cleared so the next wait ends only on a fresh animation end, such as the boss's
            // Cutscene1.
            m_revealFinished = false;
            desertChildNPC.VisualEffect = VisualEffectInstance.AddVisualEffect(VisualEffectType.Hurt, desertChildNPC.Position, 0.75f, 0);
            DQGameObject throwingUnit = level.FindGameObjectWithID("ThrowingUnit");
            ParticleManager.InitializeParticleTemplate("Cutscene1_EggDebris", throwingUnit);

            AnimatedObject badEggBossAnimatedObject = badEgg.GetComponent<AnimatedObject>();
            badEggBossAnimatedObject.ChangeAnimation("Cutscene1");
            badEggBossAnimatedObject.SetAnimationEndFunction(RevealAnimationEnd);
            // Same object as badEggController, fetched again with a direct cast that throws if it
            // is not an EnemyBadEgg.
            EnemyBadEgg badEggBossController = (EnemyBadEgg)level.FindGameObjectWithID("BadEggBoss_Controller");

            // Wait for reveal animation to end
            while (!m_revealFinished)
                yield return Coroutine.Wait();

            textSequence = desertChildNPC.StartConversation(ConversationTextEnum.NPC_DesertChild_BadEggReveal_1, TextSequenceType.Fullscreen, TextSequencePriorityType.Default, false, true, true);
            SFXEvent.TriggerSfx("Cutscene1_EggReveal", throwingUnit); // egg debris
            Audio.PlaySound(SfxEnum.ENV_OpenGem_BaseAttack); //debris
            Audio.PlaySound(SfxEnum.ENV_Whoosh); //small whoosh

            while (!textSequence.Complete)
                yield return Coroutine.Wait();

            // Zero delay runs the dad's reactions alongside the timeline, which does not wait for
            // them.
            ExecuteCoroutineDelayed(DesertDadOpenAnimation(desertDad), 0.0f);

            // Holds until the boss is within 740 units horizontally of the dad's door, or the fade
            // has completed.
            while (MathHelper.Distance(badEggBossController.Position.X, level.FindGameObjectWithID("DesertDadDoor").Position.X) > 740.0f && !m_fadeComplete)
                yield return Coroutine.Wait();

            m_fadeIn = true;

            // The box gets its own object at screen-overlay depth so it draws over the level.
            DQGameObject parent = new DQGameObject();
            parent.SetRelativeDepth<ScreenOverlay>();
            level.AddGameObject(parent);
            parent.StartCoroutine(FadeBoxHandler(parent), "fadeBoxHandler");

            // Toggles flip each layer from its current state, swapping the back layers while the
            // screen is white.
            level.ToggleTilesetLayerActive("BackTilesLayer2");
            level.ToggleTilesetLayerActive("BackTilesLayer");

            while (!m_fadeComplete)
                yield return Coroutine.Wait();

            // Moves the camera to the boss, stores the target's follow offset in StoredOffset,
            // applies an offset of (0, -150), snaps there instead of easing, and caps MaximumY at
            // 0.
            CameraController manager = level.CameraControl;
            manager.ChangeTarget(badEgg, 3.0f);
            manager.StoredOffset = new Vector2(manager.Target.FollowOffset.X, manager.Target.FollowOffset.Y);
            manager.Target.FollowOffset = new Vector2(0.0f, -150.0f);
            manager.SetCamPosition(manager.Target);
            manager.MaximumY = 0.0f;

            IGameObject goUp = level.FindGameObjectWithID("TeleportUpCutsceneBottom");
            IGameObject goDown = level.FindGameObjectWithID("TeleportDownCutsceneTop");
            IGameObject CutsceneLevelLimiterBottom = level.FindGameObjectWithID("CutsceneLevelLimiterBottom");
            IGameObject CutsceneLevelLimiterTop = level.FindGameObjectWithID("CutsceneLevelLimiterTop");

            // Each of these objects is optional: the bottom limiter and the up teleport are
            // switched on, the top limiter and the down teleport off.
            if (CutsceneLevelLimiterBottom != null)
                CutsceneLevelLimiterBottom.SetActive(true);

            if (CutsceneLevelLimiterTop != null)
                CutsceneLevelLimiterTop.SetActive(false);

            level.ToggleTilesetLayerActive("BlockUpwards");

            if (goUp != null)
                goUp.SetActive(true);

            if (goDown != null)
                goDown.SetActive(false);

            ParticleManager.ActivateParticleEffect("Cutscene1_BackParticles", new Vector2(0.0f, -1010.0f));
            ParticleManager.ActivateParticleEffect("FallingEggShells", Vector2.Zero);

            float timer = GetTime() + 0.2f;
            while (timer >= GetTime())
                yield return Coroutine.Wait();

            desertChildNPC.TurnCoroutineOn = false;
            desertChildNPC.ThrowCoroutineOn = false;
            PlayerManager.PlayerExitCutscene();
            badEggController.PhyscoHandler.ActivatePsychoticBackground();
            Audio.PlaySong(SongEnum.DadgeShrine, true, 1/60.0f);

            // Once the egg transforms, the desert child is thrown into it: her hit is its special
            // death.
            while (badEggController.Scene == level && ((EnemyState)badEggController.StateMachine.CurrentState).StateName != (int)EnemyStates.STATE_TRANSFORM)
                yield return Coroutine.Wait();
            if (badEggController.Scene != level)
                yield break;
            desertChildNPC.StartCoroutine("SummonToTarget", desertChildNPC.SummonToTarget(badEggController));
            // With the egg beaten the walls come down, and the dad may leave the view again.
            while (!desertChildNPC.HitBoss)
                yield return Coroutine.Wait();
            level.FindGameObjectWithID("CameraBlockingWalls").SetActive(false, true);
        }

        /// <summary>
        /// The animation name is ignored, so any animation end routed here counts as the reveal
        /// finishing.
        /// </summary>
        void RevealAnimationEnd(string _anim)
        {
            m_revealFinished = true;
        }

        /// <summary>
        /// Attacked for 0.45 seconds, UninterestedSmoke for 2.1, then SearchingForFightSmoke for a
        /// final second.
        /// </summary>
        IEnumerator DesertDadOpenAnimation(DesertDadNPC _desertDad)
        {
            _desertDad.GoToState(DesertDadNPCStateName.Attacked);
            yield return Coroutine.Wait(0.45f);
            _desertDad.GoToState(DesertDadNPCStateName.UninterestedSmoke);
            yield return Coroutine.Wait(2.10f);
            _desertDad.GoToState(DesertDadNPCStateName.SearchingForFightSmoke);
            yield return Coroutine.Wait(1.0f);
        }

        /// <summary>
        /// Each frame lerps the alpha 12 × DeltaTime of the way to its target and truncates it to a
        /// byte. With DeltaTime 1/60 that is a fifth: 0 → 51 → 92, and near the top 255 → 255.2 →
        /// 255, so the rise stops.
        /// </summary>
        IEnumerator FadeBoxHandler(DQGameObject _parent)
        {
            Box m_fadeBox = new Box(Screen.Dimensions.ToPoint(), new Color(Color.White, 0));
            _parent.AddComponent(m_fadeBox);

            while (!m_fadeComplete)
            {
                byte alpha = m_fadeBox.Color.A;
                if (m_fadeIn)
                    m_fadeBox.Color.A = (byte)MathHelper.Lerp(m_fadeBox.Color.A, 256, 12.0f * Time.DeltaTime);
                else
                    m_fadeBox.Color.A = (byte)MathHelper.Lerp(m_fadeBox.Color.A, 0, 12.0f * Time.DeltaTime);

                // Once the alpha stops changing the box is as white (then as clear) as the easing
                // gets: it fades back out, and once clear the fade is complete.
                if (m_fadeBox.Color.A == alpha)
                {
                    // Fading out, truncation walks small alphas down, 4 → 3 → 2 → 1 → 0, and 0
                    // then stays put, which ends the loop.
                    if (m_fadeIn)
                        m_fadeIn = false;
                    else
                        m_fadeComplete = true;
                }
                yield return null;
            }
        }
    }
}
