/// <summary>
/// Monster kinds; blood lust settings name their two initiators by them.
/// </summary>
public enum Monsters
{
    Spider,
    PoisonSpider,
    EvilGenius,
    EvilWizard,
    AntiMage
}
