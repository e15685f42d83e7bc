/*
 * Runs console debug commands. ExecuteCommand takes a line that is already split into words, picks
 * a handler by the first word and returns a CommandResult. Handlers read their arguments from the
 * later words, parse them, and change game state directly through static managers such as Flags,
 * Inventory, DadStats, LevelManager and SceneManager. Most handlers return FAILURE on a missing or
 * unparsable argument and leave state unchanged.
 */
using System;
using DadQuest.src.player.child;
using DadQuest.src.enemies.enemies.eggman;
using DadQuest.src.enemies.enemies.eggchef;
using DadQuest.src.levelgeneration;
using DadQuest.src.inventory;
using DadQuest.src.enemies.enemies.bounceroller;
using DadQuest.src.enemies.bosses.badegg;
using DadQuest.src.enemies.enemies.badeggchild;
using DadQuest.src.enemies.enemies.armorpig;
using DadQuest.src.player;
using Dad;

namespace DadQuest.src.debug
{
	public static class DebugParser
	{
		public enum CommandResult { FAILURE, SUCCESS, WARNING}

		/// <summary>
		/// parsedLine[0] must exist: an empty array throws before any case is tested. Words are
		/// matched case-sensitively, and a first word that matches no case leaves the result at
		/// FAILURE.
		/// </summary>
		public static CommandResult ExecuteCommand(string[] parsedLine)
		{
			CommandResult result = CommandResult.FAILURE;
			switch (parsedLine[0])
			{
				case "goto":
					result = HandleGoto(parsedLine);
					break;
				case "setBool":
					result = HandleSetBool(parsedLine);
					break;
				case "setInt":
					result = HandleSetInt(parsedLine);
					break;
				case "framerate":
					result = HandleSetFramerate(parsedLine);
					break;
				case "addChild":
					result = HandleAddChild();
					break;
				case "addGravel":
					result = HandleAddGravel(parsedLine);
					break;
				case "edit":
					result = HandleLevelEditor(parsedLine);
					break;
				case "reload":
					result = HandleReload(parsedLine);
					break;
				case "reset":
					result = HandleReset(parsedLine);
					break;
				case "cursor":
					// Toggles the cursor, so entering the command twice restores the original
					// visibility.
					DadGame.CursorVisible = !DadGame.CursorVisible;
					result = CommandResult.SUCCESS;
					break;
				case "save":
					Flags.Save();
					result = CommandResult.SUCCESS;
					break;
				case "add":
					result = HandleAdd(parsedLine);
					break;
				case "heal":
					DadStats.Dad.Health = DadStats.Dad.MaxHealth;
					result = CommandResult.SUCCESS;
					break;
				case "maxexp":
					// Adds exactly the gap up to MaxExp; with Exp 30 and MaxExp 100 it adds 70.
					ChildStats.Child.AddExp(ChildStats.Child.MaxExp - ChildStats.Child.Exp);
					result = CommandResult.SUCCESS;
					break;
			}
			return result;
		}

		/// <summary>
		/// Expects "framerate N": "framerate 30" passes 30 to the engine, while a missing or
		/// non-integer N fails. No range check is made here, so zero or negative values reach
		/// SetTargetFrameRate.
		/// </summary>
		private static CommandResult HandleSetFramerate(string[] parsedLine)
		{
			if (parsedLine.Length > 1)
			{
				int framerate;
				if (int.TryParse(parsedLine[1], out framerate))
				{
					DadEngine.Instance.SetTargetFrameRate(framerate);
					return CommandResult.SUCCESS;
				}
				else
				{
					return CommandResult.FAILURE;
				}
			}
			else
			{
				return CommandResult.FAILURE;
			}
		}

		/// <summary>
		/// The second word chooses the item kind. badge, heirloom and toy also need a third word
		/// naming an enum member, while toybag needs none.
		/// </summary>
		private static CommandResult HandleAdd(string[] parsedLine)
		{
			if (parsedLine.Length > 1)
			{
				switch (parsedLine[1])
				{
					case "badge":
						if (parsedLine.Length > 2)
						{
							return HandleAddDadge(parsedLine[2]);
						}
						return CommandResult.FAILURE;
					case "heirloom":
						if (parsedLine.Length > 2)
						{
							return HandleAddHeirloom(parsedLine[2]);
						}
						return CommandResult.FAILURE;
					case "toy":
						if (parsedLine.Length > 2)
						{
							return HandleAddToy(parsedLine[2]);
						}
						return CommandResult.FAILURE;
					case "toybag":
						// Unlocks the toy bag and sets both the equip-slot flag and the
						// inventory's slot array to one slot, so the two agree.
						Flags.SetBool(FlagType.ToyBagUnlocked, true);
						Flags.SetInt(FlagType.NumToyEquipSlots, 1);
						Inventory.ResizeEquipSlots(1);
						return CommandResult.SUCCESS;
					default:
						return CommandResult.FAILURE;
				}
			}
			else
			{
				return CommandResult.FAILURE;
			}
		}

		/// <summary>
		/// Enum.TryParse matches member names case-sensitively and also accepts numeric text, so a
		/// number outside the defined members can still parse and be added.
		/// </summary>
		private static CommandResult HandleAddDadge(string v)
		{
			BadgeEnum badgeType;
			if (Enum.TryParse(v, out badgeType))
			{
				Inventory.AddBadge(Inventory.CreateBadgeInfo(badgeType));
				return CommandResult.SUCCESS;
			}
			return CommandResult.FAILURE;
		}

		private static CommandResult HandleAddHeirloom(string v)
		{
			HeirloomEnum heirloomType;
			if (Enum.TryParse(v, out heirloomType))
			{
				Inventory.AddHeirloom(Inventory.CreateHeirloomInfo(heirloomType));
				return CommandResult.SUCCESS;
			}
			return CommandResult.FAILURE;
		}
		private static CommandResult HandleAddToy(string v)
		{
			ToyEnum toyType;
			if (Enum.TryParse(v, out toyType))
			{
				Inventory.AddToyToBag(Inventory.CreateToyInfo(toyType), 0);
				return CommandResult.SUCCESS;
			}
			return CommandResult.FAILURE;
		}

		/// <summary>
		/// Takes no arguments and opens the editor on the chunk the player is in now, identified by
		/// the chunk's name.
		/// </summary>
		private static CommandResult HandleLevelEditor(string[] parsedLine)
		{
			SceneManager.GotoLevelEditor(LevelManager.CurrentLevelScene.GetCurrentChunkData().Properties.Name);
			return CommandResult.SUCCESS;
		}

		/// <summary>
		/// Only the target "child" does anything: it resets child stats using the child's current
		/// class data. Any other target still returns SUCCESS and changes nothing.
		/// </summary>
		private static CommandResult HandleReset(string[] parsedLine)
		{
			if (parsedLine.Length < 2)
			{
				return CommandResult.FAILURE;
			}
			else
			{
				string target = parsedLine[1];
				if (target == "child")
				{
					ChildStats.Reset(ChildStats.Child.ClassData);
				}
			}
			return CommandResult.SUCCESS;
		}

		/// <summary>
		/// int.TryParse accepts a sign, so "addGravel -20" lowers Gravel by 20; this handler
		/// enforces no lower bound.
		/// </summary>
		private static CommandResult HandleAddGravel(string[] parsedLine)
		{
			int Gravel;
			if (parsedLine.Length < 2 || !int.TryParse(parsedLine[1], out Gravel))
			{
				return CommandResult.FAILURE;
			}
			DadStats.Dad.Gravel += Gravel;
			return CommandResult.SUCCESS;
		}

		/// <summary>
		/// Reloads move stats for the named type. Names must match exactly, and an unknown name is
		/// ignored but still reports SUCCESS.
		/// </summary>
		private static CommandResult HandleReload(string[] _parameters)
		{
			if (_parameters.Length < 2)
			{
				return CommandResult.FAILURE;
			}
			switch(_parameters[1])
			{
				case "PlayerChild":
					ChildStats.LoadMoveStats(); 
					break;
				case "EnemyEggman":
					EnemyEggman.LoadMoveStats(); 
					break;
				case "EnemyEggChef":
					EnemyEggChef.LoadMoveStats(); 
					break;
				case "EnemyBounceRoller":
					EnemyBounceRoller.LoadMoveStats(); 
					break;
				case "BadEgg":
					EnemyBadEgg.LoadMoveStats(); 
					break;
				case "BadEggChild":
					EnemyBadEggChild.LoadMoveStats(); 
					break;
				case "ArmorPig":
					EnemyArmorPig.LoadMoveStats(); 
					break;
			}
			return CommandResult.SUCCESS;
		}

		private static CommandResult HandleAddChild()
		{
			PlayerManager.Player.AddChild();
			return CommandResult.SUCCESS;
		}

		/// <summary>
		/// Needs "setBool flag value". bool.Parse accepts true or false in any letter case; any
		/// other text throws instead of returning FAILURE.
		/// </summary>
		private static CommandResult HandleSetBool(string[] _parameters)
		{
			if (_parameters.Length <= 2)
			{
				return CommandResult.FAILURE;
			}
			string flag = _parameters[1];
			
			bool val = bool.Parse(_parameters[2]);
			
			Flags.SetBool(flag, val);
			return CommandResult.SUCCESS;
		}

		/// <summary>
		/// Same shape as setBool: int.Parse throws on non-integer text instead of returning
		/// FAILURE.
		/// </summary>
		private static CommandResult HandleSetInt(string[] _parameters)
		{
			if (_parameters.Length <= 2)
			{
				return CommandResult.FAILURE;
			}
			string flag = _parameters[1];
			int val = int.Parse(_parameters[2]);
			Flags.SetInt(flag, val);
			return CommandResult.SUCCESS;
		}

		/// <summary>
		/// Needs "goto region tag". The region must name a RegionEnum member, and the tag is passed
		/// unchecked to the transition, which uses a fade to black.
		/// </summary>
		private static CommandResult HandleGoto(string[] _parameters)
		{
			if (_parameters.Length <= 2)
			{
				return CommandResult.FAILURE;
			}
			RegionEnum region;
			if (Enum.TryParse(_parameters[1], out region))
			{
				LevelManager.GotoLevelRegionTransitionWithTag(region, _parameters[2], TransitionEffect.FadeToBlack, 1f, false);
				return CommandResult.SUCCESS;
			}
			else
			{
				return CommandResult.FAILURE;
			}
		}
	}
}
