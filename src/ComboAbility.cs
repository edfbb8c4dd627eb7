/*
 * Limits the main weapon's combo to abilityLevel swings by truncating its swing prefab array; with
 * four swings and level 2, the first two remain.
 */
using UnityEngine;

[AddComponentMenu("DudeWorld/Ability : Combo")]
public class ComboAbility : DudeAbility {
    public override void OnLoadAbility(GameObject[] prefabs) {
        Apply();
    }

    public void Apply() {
        SwordzDude swordz = GetComponent(typeof(SwordzDude)) as SwordzDude;
        if (swordz.mainWeapon.swingPrefabs.Length > abilityLevel) {
            System.Array.Resize(ref swordz.mainWeapon.swingPrefabs, abilityLevel);
        }
    }
}
