/*
 * Builds a table with one handler object per toy enum value, creating each handler by reflection
 * from a class name, and each frame runs the handlers of the equipped toys. A toy's handler runs
 * only when its ability type fits the child's current state. Init fills and initialises the table,
 * Update reads the inventory and the player's child, and Get looks handlers up. Init must run
 * before Update, because Get indexes the table directly.
 */
using System;
using System.Collections.Generic;
using DadQuest.src.toys;
using DadQuest.src.inventory;
using DadQuest.src.player;
using Dad;

namespace DadQuest.src
{
	public static class ToyManager
	{
		/// <summary>
		/// Keyed by toy value. Only Init fills it, and only for values whose handler class
		/// resolves, so any other toy has no entry.
		/// </summary>
		public static Dictionary<ToyEnum, ToyAbilityHandler> Toys;
		public static List<ToyData> ToyAbilities;

		public static ToyData FirstToy = null;
		public static ToyData SecondToy = null;

		public static void Init()
		{
			// Walks every ToyEnum value; a toy handler class must be named after the enum value
			// with the underscores removed.
			int numToysInEnum = (int)ToyEnum.Toy_Num;
			// The dictionary is kept on a second call, so existing handlers are reused and only
			// their Init is run again.
			if (Toys == null)
			{
				Toys = new Dictionary<ToyEnum, ToyAbilityHandler>(numToysInEnum);
			}

			for (int i = 0; i < numToysInEnum; i++)
			{
				ToyEnum type = (ToyEnum)i;

				string typeAsString = type.ToString().Replace("_", "");

				// For a value such as A_B the lookup is DadQuest.src.toys.AB. The false argument
				// makes a missing class return null instead of throwing, and such a toy is
				// skipped.
				Type toyType = Type.GetType("DadQuest.src.toys."+typeAsString, false);

				if (toyType != null)
				{
					ToyAbilityHandler ability;
					if (!Toys.TryGetValue(type, out ability))
					{
						object obj = Activator.CreateInstance(toyType);
						if (obj != null)
						{
							// A class that does not derive from ToyAbilityHandler becomes a null
							// entry, and the null check below then skips its Init.
							ability = obj as ToyAbilityHandler;
							Toys.Add(type, ability);
						}
					}
					
					if (ability != null)
					{
						ability.Init(type);
					}
				}
			}
		}

		public static void Update()
		{
			// Nothing runs until the inventory and the player's child both exist.
			if (Inventory.MyEquippedToys != null && 
				PlayerManager.Player != null && 
				PlayerManager.Player.Child != null)
			{
				for (int i = 0; i < Inventory.MyEquippedToys.Length; i++)
				{
					var toyData = Inventory.MyEquippedToys[i];

					if (toyData != null)
					{
						// Get throws for a toy with no entry in the table.
						var toyHandler = Get(toyData.ToyType);

						// The ability type picks the child states in which the handler updates.
						// Neutral toys update every frame, whatever the state.
						switch (toyData.AbilityType)
						{
						case ToyAbilityType.AI:
							if (PlayerManager.Player.Child.CurrentState is DadQuest.src.player.child.states.PlayerChildStateIdle ||
								PlayerManager.Player.Child.CurrentState is DadQuest.src.player.child.states.PlayerChildStateReturning)
							{
								toyHandler.Update(toyData);
							}
							break;
						case ToyAbilityType.Thrown:
							if (PlayerManager.Player.Child.CurrentState is DadQuest.src.player.child.states.PlayerChildStateThrown)
							{
								toyHandler.Update(toyData);
							}
							break;
						case ToyAbilityType.Summoned:
							if (PlayerManager.Player.Child.CurrentState is DadQuest.src.player.child.states.PlayerChildStateSummoning)
							{
								toyHandler.Update(toyData);
							}
							break;
						case ToyAbilityType.Held:
							if (PlayerManager.Player.Child.CurrentState is DadQuest.src.player.child.states.PlayerChildStateHeld ||
								PlayerManager.Player.Child.CurrentState is DadQuest.src.player.child.states.PlayerChildStateThrowCharge)
							{
								toyHandler.Update(toyData);
							}
							break;
						case ToyAbilityType.Neutral:
							toyHandler.Update(toyData);
							break;
						}
					}
				}
			}
		}

		public static List<Collision> CheckChildCollide(string _layer)
		{
			// Collides the child's hit box against every object on the layer. It needs a current
			// player with a child.
			return PlayerManager.Player.Child.HitBox.CollideAll(_layer);
		}

		public static ToyAbilityHandler Get(ToyEnum _type)
		{
			return Toys[_type];
		}
	}
}
