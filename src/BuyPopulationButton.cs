/*
 * Base for creature-nest buttons that refuse to buy once the cave population is maxed. When
 * refused, it shows a localized hint to expand the cave above the button and a marker near the
 * money panel.
 */
using UnityEngine;

public abstract class BuyPopulationButton : BuyButton
{
    protected override bool CanBuyWithMoney()
    {
        // Money alone is not enough: buying is blocked while the cave population is at its
        // maximum.
        return !Managers.Player.CavePopulationMaxed;
    }
    protected override void ShowCantBuyWithMoneyReason()
    {
        Transform infoText = PoolManager.Pools["Texts"].Spawn(Managers.Prefabs.infoTextBig);
        Languages.Instance.SimpleLocalization(
            infoText.GetComponentInChildren<SpriteText>(),
            "expandCave");

        Vector3 p = transform.position;
        // Puts the hint 2 units above the button and 1 unit nearer the camera on z, so it draws in
        // front.
        infoText.position = new Vector3(p.x, p.y + 2f, p.z - 1f);
        Vector3 moneyPanelPos = Managers.Gui.moneyTopPanel.position + new Vector3(-1.2f, 0.3f, -1f);
        PoolManager.Pools["Particles"].Spawn(Managers.Prefabs.GUIMarker, moneyPanelPos, Quaternion.identity);
    }
}
