/*
 * Effect instance base that adds a Reverse hook; it does nothing unless a subclass overrides it.
 */
using Dad;
using Microsoft.Xna.Framework.Graphics;

namespace DadQuest.src.effects
{
    public class DQEffectInstance : EffectInstance
    {
        public DQEffectInstance(Effect _effect) : base(_effect)
        {

        }

        public virtual void Reverse()
        {

        }
    }
}
