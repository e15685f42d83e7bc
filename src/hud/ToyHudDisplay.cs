/*
 * Shows two toy slots 40 pixels apart, each made of a bordered box, a small count text and a toy
 * icon. Box and text visibility follows the NumToyEquipSlots flag. Icons change only on
 * ToyEquipped and ToyUnequipped events, and on each visible update the text shows every equipped
 * toy's RemainingUses.
 */
using System.Collections.Generic;
using DadQuest.src.inventory;
using DadQuest.src.events;
using Microsoft.Xna.Framework;
using Dad;
using Dad.components;

namespace DadQuest.src.hud
{
	public class ToyHudDisplay : DQGameObject
	{
		private List<Sprite> m_icons;
		private List<BorderBox> m_boxes;
		private List<TextBox> m_textBoxes;

		public ToyHudDisplay() : base()
		{
			m_icons = new List<Sprite>();
			m_textBoxes = new List<TextBox>();
			m_boxes = new List<BorderBox>();

			for (int i = 0; i < 2; i++)
			{
				BorderBox toyBox = new BorderBox(new Point(38, 38), Assets.GetTexture2D(TextureEnum.Border_Black_1), new Point(4, 4));
				toyBox.Offset = -toyBox.Size.ToVector2() / 2 + (Vector2.UnitX) * i * 40;
				m_boxes.Add(toyBox);
				AddComponent(toyBox);

				TextBox textBox = new TextBox(Assets.GetSpriteFont(FontEnum.Calibri_10px), "", Color.Black, Color.Transparent);
				textBox.Size = new Vector2(toyBox.Size.X / 3, toyBox.Size.Y / 2);
				textBox.Alignment = Alignment.BottomRight;
				textBox.Offset = toyBox.Offset + new Vector2(toyBox.Size.X - textBox.Size.Y, 2);
				AddComponent(textBox);
				m_textBoxes.Add(textBox);

				int equipSlots = Flags.GetInt(FlagType.NumToyEquipSlots);
				// This runs inside the slot loop over the boxes made so far, so each new box is
				// shown only if its index is below the flag. With the flag at 1, box 0 shows and
				// box 1 stays hidden.
				for (int j = 0; j < m_boxes.Count; j++)
				{
					m_textBoxes[j].Visible = m_boxes[j].Visible = j < equipSlots;
				}

				// Slots beyond the inventory's equip array start empty, with the icon hidden.
				ToyData toyData = Inventory.MyEquippedToys.Length > i ? Inventory.MyEquippedToys[i] : null;
				Sprite toyIcon = new Sprite(toyData == null ? Assets.GetTexture2D(TextureEnum.Toy_Empty) : toyData.GetTexture2D(), new Rectangle());
				toyIcon.CenterOrigin();
				toyIcon.Scale = Vector2.One * 0.5f;
				toyIcon.Offset = Vector2.UnitX * i * 40;
				AddComponent(toyIcon);
				if (toyData == null)
				{
					toyIcon.Visible = false;
				}
				m_icons.Add(toyIcon);
			}
			SubscribeToEvent(EventType.ToyEquipped);
			SubscribeToEvent(EventType.ToyUnequipped);
			SubscribeToEvent(EventType.FlagEvent);
		}

		public override void Update()
		{
			base.Update();
			if (Visible)
			{
				// Text boxes are indexed by equip position, so the equip array must not hold more
				// than two entries.
				for (int i = 0; i < Inventory.MyEquippedToys.Length; i++)
				{
					ToyData toyData = Inventory.MyEquippedToys[i];

					if (toyData != null)
					{
						m_textBoxes[i].Text = toyData.RemainingUses.ToString();
					}
					else
					{
						m_textBoxes[i].Text = "";
					}
				}
			}
		}

		protected override void HandleEvent(GameEvent _gameEvent)
		{
			base.HandleEvent(_gameEvent);
			if (_gameEvent.Type == EventType.ToyEquipped)
			{
				int index = ((ToyIndexEvent)_gameEvent).Index;
				ToyData toyData = Inventory.MyEquippedToys[index];
				Sprite icon = m_icons[index];
				icon.Visible = true;
				icon.SourceTexture = toyData.GetTexture2D();
				// The source rectangle is widened to cover the whole new texture.
				icon.SourceRect = icon.SourceTexture.Bounds;
			}
			else if (_gameEvent.Type == EventType.ToyUnequipped)
			{
				int index = ((ToyIndexEvent)_gameEvent).Index;
				m_icons[index].Visible = false;
			}
			else if (_gameEvent.Type == EventType.FlagEvent)
			{
				FlagEvent flagEvent = (FlagEvent)_gameEvent;
				// Flag events carry the flag's name as a string, so it is compared against the
				// enum member's ToString.
				if (flagEvent.FlagType == FlagType.NumToyEquipSlots.ToString())
				{
					int equipSlots = Flags.GetInt(FlagType.NumToyEquipSlots);
					for (int j = 0; j < m_boxes.Count; j++)
					{
						m_textBoxes[j].Visible = m_boxes[j].Visible = j < equipSlots;
					}
				}
			}
		}
	}
}
