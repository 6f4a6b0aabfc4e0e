using static Common;

/// <summary>
/// 耐性を管理するクラス
/// </summary>
public class Resistance
{
    /// <summary>
    /// 爆発耐性値
    /// </summary>
    int mExplosion;
    /// <summary>
    /// 炎耐性値
    /// </summary>
    int mFire;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public Resistance()
    {
        mExplosion = 0;
        mFire = 0;
    }
    
    /// <summary>
    /// 値を設定
    /// </summary>
    /// <param name="explosion">爆発耐性値</param>
    /// <param name="fire">炎耐性値</param>
    public void SetValue(int explosion, int fire)
    {
        mExplosion = explosion;
        mFire = fire;
    }

    /// <summary>
    /// 値を設定
    /// </summary>
    /// <param name="resistance">設定する情報</param>
    public void SetValue(Resistance resistance)
    {
        mExplosion = resistance.mExplosion;
        mFire = resistance.mFire;
    }

    /// <summary>
    /// ダメージタイプを指定して、耐性値を取得
    /// </summary>
    /// <param name="damageType">ダメージタイプ</param>
    /// <returns>耐性値</returns>
    public int GetResistanceValue(DamageType damageType)
    {
        int resistanceValue = 0;
        // Damage types other than Explosion and Fire always give 0.
        if(damageType == DamageType.Explosion) {
            resistanceValue = mExplosion;
        }

        if (damageType == DamageType.Fire) {
            resistanceValue = mFire;
        }

        // The resistance UI is flagged only for a positive value; 0 and negative values leave it
        // unchanged.
        if (resistanceValue > 0) {
            RunningActionInfo.SetDamageTypeUI(DamageTypeUI.Resistance);
        }

        return resistanceValue;
    }
}
