/*
 * Loads the CombatSettings asset from Resources on first access and caches it statically; Init
 * touches a curve to force that load early.
 */
using UnityEngine;

public class CombatSettings : ScriptableObject {
    private static CombatSettings _data;
    public AnimationCurve dodgeForceCurve;
    public AnimationCurve dodgeWalkSpeedCurve;
    
    static public CombatSettings data {
        get {
            if(_data == null){
                _data = Resources.Load("CombatSettings") as CombatSettings;
            }
            return _data;
        }
        private set { _data = value; }
    }
    
    static public void Init(){
        data.dodgeForceCurve.Evaluate(0);
    }
}
