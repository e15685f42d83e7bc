namespace DadQuest.src.enemies.enemies.pigeonwizard
{
    // All the states this object can be in.
    public enum EnemyPigeonWizardStateName { Idle = EnemySharedStateName.Num_EnemySharedStates, Fly, Num_PigeonWizardStates};
}
