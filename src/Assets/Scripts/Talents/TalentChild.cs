/*
 * A serializable record of one talent's name, price, kategori and gachaWorld, with isUsed and
 * showing flags; the constructor sets showing to false and leaves isUsed at its default of false.
 */
using UnityEngine;

[System.Serializable]
public class TalentChild
{
    public string talentName;
    public bool isUsed;
    public bool showing;
    public int price;
    public string kategori;
    public int gachaWorld;


    public TalentChild(string myName, int talentPrice, string varKategori,int vGachaWorld)
    {
        talentName = myName;
        price = talentPrice;
        kategori = varKategori;
        gachaWorld = vGachaWorld;
        showing = false;
    }

    void Update()
    {
        
    }
}
