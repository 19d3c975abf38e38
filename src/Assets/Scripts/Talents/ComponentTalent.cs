using UnityEngine;

// Token: 0x0200015C RID: 348
public class ComponentTalent : MonoBehaviour
{
	// Token: 0x06000F26 RID: 3878 RVA: 0x000114B3 File Offset: 0x0000F6B3
	private void Start()
	{
	}

	// Token: 0x06000F27 RID: 3879 RVA: 0x000114B3 File Offset: 0x0000F6B3
	private void Update()
	{
	}

	// Token: 0x0400130C RID: 4876
	public string talentName;
}
