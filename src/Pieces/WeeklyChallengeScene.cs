using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// the weekly challenge screen: the week's four modifiers, and the run's stats they change
public class WeeklyChallengeScene : MonoBehaviour
{
    public static WeeklyChallengeScene instance;

    public GameObject panelOffline, panelOnline, panelChallengeEnd, panelModifier;
    public Text dateEnds;
    public Animator animChar;
    public List<Animator> iconModifier = new List<Animator>();
    public List<Text> txtModifier = new List<Text>();

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        if (ModifierCfg.instance.isGetModifier)
        {
            ShowModifier();
        }
    }

    // icons Modifier<kategori>P/N and terms modifier<n> of the picked modifiers
    public void ShowModifier()
    {
        List<int> picked = ModifierCfg.instance.idxModifierPicked;
        for (int i = 0; i < picked.Count; i++)
        {
            int idx = picked[i];
            if (i < iconModifier.Count && iconModifier[i] != null)
            {
                iconModifier[i].Play("Modifier" + ModifierCfg.instance.kategori[idx].ToString() + (ModifierCfg.instance.effect[idx] == "+" ? "P" : "N"));
            }
            if (i < txtModifier.Count && txtModifier[i] != null)
            {
                txtModifier[i].GetComponent<I2.Loc.Localize>().SetTerm("modifier" + (idx + 1));
            }
        }
    }

    // each picked modifier's ModifierCSV row names a GameCfg field (stat) and the value it takes for the run
    public void ChangeStatsByModifier()
    {
        string[] arrRow = Resources.Load<TextAsset>("ModifierCSV").text.Split(new char[] { '\n' });
        foreach (int idx in ModifierCfg.instance.idxModifierPicked)
        {
            string[] arrCol = arrRow[idx + 1].Trim().Split(new char[] { ';' });
            FieldInfo stat = typeof(GameCfg).GetField(arrCol[8]);
            float value = float.Parse(arrCol[9], CultureInfo.InvariantCulture);
            if (stat.FieldType == typeof(float))
            {
                stat.SetValue(GameCfg.instance, value);
            }
            else if (stat.FieldType == typeof(int))
            {
                stat.SetValue(GameCfg.instance, Mathf.RoundToInt(value));
            }
            else if (stat.FieldType == typeof(bool))
            {
                stat.SetValue(GameCfg.instance, value != 0);
            }
        }
    }
}
