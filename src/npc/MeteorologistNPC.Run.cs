// MeteorologistNPC (other half): his run across the field, which an enemy attack can cut short.
using System.Collections;
using System.Globalization;
using Microsoft.Xna.Framework;
using Dad;
using DadQuest.src.components;

namespace DadQuest.src.npc
{
    public partial class MeteorologistNPC
    {
        /// <summary>
        /// Runs _distance along X at _walkSpeed, hopping with _hopForce. Reaching the end saves him
        /// (SavedMeteorologist true); being hurt on the way leaves him lying where he fell, which
        /// SavedMeteorologist records as "x|y". PostInit restores either outcome on reload.
        /// </summary>
        private IEnumerator RunAcrossField(int _walkSpeed, int _hopForce, float _distance)
        {
            Flags.SetBool(FlagType.MeteorologistSequenceStarted, true);

            IEnumerator run = WanderBy(_walkSpeed, _hopForce, _distance);
            while (!m_damaged && run.MoveNext())
            {
                yield return run.Current;
            }

            if (m_damaged)
            {
                CanWander = false;
                Physics.ZeroVelocityAxis(Axis2D.X);
                Flags.SetString(FlagType.SavedMeteorologist, Position.X.ToString(CultureInfo.InvariantCulture) + "|" + Position.Y.ToString(CultureInfo.InvariantCulture));
                ConversationInfo = new NPCConversationInfo(ConversationTextEnum.NPC_Meteorologist_Sarah_1, TextSequenceType.Regular, TextSequencePriorityType.Passive);

                // Lies down as PostInit lays him on reload.
                m_sprite.Rotation = MathHelper.ToRadians(90);
                m_sprite.Offset = new Vector2(m_sprite.Offset.X, -m_sprite.Width);
                m_hitbox.Reset((m_hitbox.Offset + new Vector2(m_sprite.HalfWidth, 0)), new Vector2(m_sprite.Height, m_sprite.Width));
                DefaultConversationOffset += new Vector2(m_sprite.HalfHeight, 0);
            }
            else
            {
                Flags.SetBool(FlagType.SavedMeteorologist, true);
                ConversationInfo = new NPCConversationInfo(ConversationTextEnum.NPC_Meteorologist_NoArms, TextSequenceType.Fullscreen, TextSequencePriorityType.Active);
            }

            // The indicator's place depends on whether he stands or lies.
            CreateInteractionIndicator();
        }
    }
}
