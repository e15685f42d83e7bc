/*
 * Plays the tutorial ending. The constructor caches the player, the first object tagged "CEO" and
 * the first tagged "Boat". Timeline pauses input, starts the fanfare with the main music halved,
 * and carries the boat and player to the right with a speed that ramps up. Once the player has
 * drifted more than 5 units, CEOShoot runs alongside: the CEO draws and fires, the Dad is killed
 * and stripped, the camera pans up, a logo fades in, and a transition to the Underworld "dream0"
 * region starts. Timeline's loop ends when the scene changes, and CEOShoot finally stops
 * MainTimeline.
 */
using Dad;
using Dad.components;
using Dad.tween;
using DadQuest.src.components;
using DadQuest.src.enemies;
using DadQuest.src.events;
using DadQuest.src.hud;
using DadQuest.src.inventory;
using DadQuest.src.levelgeneration;
using DadQuest.src.npc;
using DadQuest.src.objects;
using DadQuest.src.player;
using DadQuest.src.scenes;
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using DadQuest.Data;

namespace DadQuest.src.cutscenes
{
	public class Tutorial_EndSequence : Sequence
	{
		public TutorialBoat m_boat;

		public Player m_player;

		public CEONPC m_CEO;

		public Music m_fanFare;

		public Tutorial_EndSequence()
		{
			m_player = LevelManager.CurrentLevelScene.Player;
			// Indexing [0] requires at least one object tagged "CEO" and one tagged "Boat" in the
			// level when the sequence is constructed.
			m_CEO = (CEONPC)LevelManager.CurrentLevelScene.FindGameObjectsWithTag("CEO")[0];
			m_boat = (TutorialBoat)LevelManager.CurrentLevelScene.FindGameObjectsWithTag("Boat")[0];
		}

		protected override IEnumerator Timeline()
		{
			DQScene scene = LevelManager.CurrentLevelScene;

			Player.PauseInput();
			if (m_player.Child != null)
				m_player.Child.StartSummon(false);

			PlayerManager.TurnPlayer(1);

			yield return Coroutine.Wait(1f);

			Vector2 boatPosition = m_boat.Position;
			Vector2 playerStartLoc = m_player.Position;
			// The held object is captured once, so anything picked up later is not carried by the
			// boat.
			GameObject heldObj = m_player.ObjectHolder.HeldObject;

			m_CEO.CanWander = false;

			m_CEO.TurnTowardsPlayer();

			Vector2 velocity = new Vector2(0f, 0f);
			bool shot = false;
			bool holdingAdded = false;

			// Halving the main music here is undone by the doubling in CEOShoot, so the two
			// MultiplyVolume calls must stay paired.
			m_fanFare = Audio.PlayMusic(SfxEnum.MUSIC_DadFanfare, 0.5f);
			Audio.MainMusic?.MultiplyVolume(0.5f);

            // Runs every frame until SceneManager.CurrentScene differs from the scene captured at
            // the start, which happens once the transition started in CEOShoot swaps scenes.
            while (scene == SceneManager.CurrentScene)
            {
				// Speed grows by 0.5 per second and is capped at 1 unit per frame. At 60 fps, each
				// frame adds about 0.0083, so the cap is reached after 2 s. Positions are moved by
				// velocity per frame, not scaled by time.
				velocity.X += 0.5f * Time.DeltaTime;
				velocity.X = Math.Min(1f, velocity.X);

				m_boat.Position += velocity;
				m_player.Position += velocity;

				if (heldObj != null)
				{
					// The held object starts riding with the boat only once its hitbox finds
					// "solid" one unit below it. After that, holdingAdded stays true even if
					// contact is lost.
					if (heldObj.GetComponent<HitBox>() is HitBox hitbox && hitbox.Collide(new Vector2(0, 1), "solid") != null)
						holdingAdded = true;
					
					if (holdingAdded)
						heldObj.Position += velocity;
				}

				float change = m_player.Position.X - playerStartLoc.X;

				// The shot flag makes CEOShoot start only once, the first time the player is more
				// than 5 units from the start in either direction.
				if (!shot && Math.Abs(change) > 5f){
					StartCoroutine(nameof(CEOShoot), CEOShoot());
					shot = true;
				}

				yield return null;
            }
		}

		/// <summary>
		/// Runs in parallel with Timeline and owns the end of the sequence: the CEO faces left,
		/// waits 1 s and turns to the player, draws, and 1.5 s later fires, which stops the fanfare
		/// and restores the main music volume.
		/// </summary>
		IEnumerator CEOShoot()
		{
			m_player.ForceDangerZone = true;
			Flags.SetBool(FlagType.TutorialDeath, true);

			m_CEO.DirectionDef = -1;
			m_CEO.UpdateFacingDirection();

			m_CEO.CanWander = false;

			yield return Coroutine.Wait(1f);

			m_CEO.TurnTowardsPlayer();
			m_CEO.Sprite.SourceTexture = Assets.GetTexture2D(TextureEnum.NPC_CEODad_Shoot);
			Audio.PlaySound(SfxEnum.MISC_CEODrawGun);
			yield return Coroutine.Wait(1.5f);
			Audio.StopMusic(m_fanFare);
			Audio.MainMusic?.MultiplyVolume(2f);
			Audio.PlaySound(SfxEnum.MISC_CEOGunshot);

			// Damage is applied as a hit state, 4 health lost and Die. Gravel is then zeroed, the
			// object holder is disabled, and the green and orange access cards are queued for
			// removal.
			m_player.GoToState(PlayerStateName.SoftHit);
			DadStats.Dad.Health -= 4;
			DadStats.Dad.Die();
			DadStats.Dad.Gravel = 0;
			m_player.ObjectHolder.Active = false;
			Inventory.RemoveHeirloomDelayed(Inventory.HasHeirloom(HeirloomEnum.Heirloom_Green_Access_Card));
			Inventory.RemoveHeirloomDelayed(Inventory.HasHeirloom(HeirloomEnum.Heirloom_Orange_Access_Card));


			((Hud)SceneManager.CurrentScene.GetInstance(nameof(Hud))).Visible = false;
			
			yield return Coroutine.Wait(1f);
			m_CEO.Sprite.SourceTexture = Assets.GetTexture2D(TextureEnum.NPC_CEODad);
			Audio.PlaySound(SfxEnum.MISC_CEODrawGun);
			yield return Coroutine.Wait(3f);

			CameraController cameraManager = LevelManager.CurrentLevelScene.CameraControl;
			Vector2 targetOffset = cameraManager.Target.FollowOffset + new Vector2(0f, -100f);
			float timer = 0f;
			float duration = 2.5f;
			// Each frame lerps from the current offset by timer/duration, so the pan eases out. On
			// the first frame the factor is 0 and nothing moves. Once the timer reaches the 2.5 s
			// duration the factor is 1, the offset lands exactly on target and the loop ends.
			while (cameraManager.Target.FollowOffset != targetOffset){
				cameraManager.Target.FollowOffset = Vector2.Lerp(cameraManager.Target.FollowOffset,
					targetOffset, timer/duration);
				timer = Math.Min(duration, timer + Time.DeltaTime);
				yield return null;
			}

			// The logo is drawn in screen space on the fullscreen portrait layer, centred and
			// raised 50 units, starting fully transparent at half scale.
			GameObject logo = new GameObject();

			var logoSprite = new Sprite(Assets.GetTexture2D(TextureEnum.DQLogo_Large_Beach));
			logoSprite.Color = new Color(Color.White, 0);
			logoSprite.Scale = Vector2.One * 0.5f;
			logoSprite.CenterOrigin();

			logo.AddComponent(logoSprite);
			logo.RenderSetting.Type = RenderSettingType.Screen;

			logo.RenderLayer = RenderLayerDefines.GetRenderLayer(RenderLayerEnum.FullscreenPortraits);
			Vector2 position = Screen.Dimensions / 2f;
			position.Y -= 50f;

			LevelManager.CurrentLevelScene.AddGameObject(logo, position);

			ColorTweenInstance color = new ColorTweenInstance(new Color(1, 1, 1, 0), Color.White, 1f, Ease.Linear);
			Tween.StartColor(color);
			// The tween value is copied into the sprite each frame until the 1 s linear fade from
			// transparent to white completes.
			while (!color.Complete)
			{
				logoSprite.Color = color.Value;
				yield return null;
			}

			yield return Coroutine.Wait(4f);
			LevelManager.GotoLevelRegionTransitionWithTag(RegionEnum.Underworld, "dream0",
				TransitionEffect.FadeToWhite, 2f, true);
			// Health is set to 3 and the main timeline stopped 1.1 s after the 2 s fade-to-white
			// transition is requested.
			yield return Coroutine.Wait(1.1f);
			
			DadStats.Dad.Health = 3;

			StopCoroutine(MainTimeline);
		}
	}
}
