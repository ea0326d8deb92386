/// <summary>
/// Adds no members; every step, along with the intro and reqireDrama settings, comes from
/// TutorialTestBase.
/// </summary>
public class IngameTutorial_36_sim_scout2:IngameTutorialTestBase
{
}
