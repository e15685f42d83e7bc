using System.Linq;
using System.Reflection;
using Dad;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

// The engine keeps its state in static classes (scene, time, events), so tests run one at a time,
// in one order from run to run, and each starts from the engine's running state: no slow motion
// or pause, coroutines, sequences or screen effects left by the test before.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("DadQuest.Tests.ByName", "DadQuest.Tests")]
[assembly: DadQuest.Tests.FreshEngineState]

namespace DadQuest.Tests
{
    public class ByName : ITestCollectionOrderer
    {
        public System.Collections.Generic.IEnumerable<ITestCollection> OrderTestCollections(System.Collections.Generic.IEnumerable<ITestCollection> _collections)
        {
            return _collections.OrderBy(_c => _c.DisplayName, System.StringComparer.Ordinal);
        }
    }

    public class FreshEngineStateAttribute : BeforeAfterTestAttribute
    {
        public override void Before(MethodInfo _test)
        {
            Time.TimeScale = 1f;
            Pause.Set(false);
            Sequence.StopAll();
            Coroutine.StopAll();
            foreach (EffectInstance effect in EffectManager.Effects.ToArray())
                EffectManager.RemoveEffectFromScreen(effect);
        }
    }
}
