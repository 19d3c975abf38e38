/// <summary>
/// Raises max HP by 25 through addHpChar and AddFullHp, then restores 25 HP. Nothing is reverted on
/// destroy.
/// </summary>
public class DarkbloodTalent : ComponentTalent
{
	private void Start()
	{
		this.talentName = "Darkblood";
		CharStatsManager.instance.addHpChar = 25;
		HPManager.instance.AddFullHp(CharStatsManager.instance.addHpChar);
		HPManager.instance.RestoreHp(25f, false);
	}

	private void OnDestroy()
	{
	}
}
