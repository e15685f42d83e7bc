// EaseType: easings named by value, for tweens described as data; ToEaseFunc gives the function.
namespace Dad.tween
{
    public enum EaseType
    {
        Linear,
        EaseOutQuad,
    }

    public static class EaseTypeExtensions
    {
        /// <summary>The easing function the type names.</summary>
        public static EaseFunc ToEaseFunc(this EaseType _type)
        {
            switch (_type)
            {
                case EaseType.EaseOutQuad:
                    return Ease.QuadOut;
                default:
                    return Ease.Linear;
            }
        }
    }
}
