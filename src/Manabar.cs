/*
 * Mana bar built on Valuebar that takes its maximum from the Mana stat and regenerates by
 * ManaRegRate.
 */
using UnityEngine;
using UnityEngine.UI;

public class Manabar : Valuebar
{
    private string toDisplay;

    private void Start()
    {
        maxValue = GetComponent<Stats>().GetStat("Mana");
        slider = transform.Find("Canvas").Find("ManaSlider").GetComponent<Slider>();

        toDisplay = "Insufficient mana";
        statName = "ManaRegRate";
        pointsType = "MP";
        textColor = Color.blue;
        base.Start();
    }

    public override bool Subtract(int amount)
    {
        // A cost above current mana spends nothing and shows a notice; a cost equal to it leaves
        // zero.
        if (amount > value)
        {
            GetComponent<BasicUnitFunctions>().DisplayText(toDisplay, Color.white);
            return false;
        }
        value = value - amount;
        return true;
    }

    public void Restart()
    {
        // The max is re-read from Mana before base.Restart, so a changed stat takes effect.
        maxValue = GetComponent<Stats>().GetStat("Mana");
        base.Restart();
    }

}
