/*
 * Controls the sprites of the player's weapon and shield child objects and the scale of the
 * condition icon. The static constructor finds these objects under "Player" and gives each sprite
 * its own MaterialPropertyBlock, loaded with the "none" textures. Texture changes only write into
 * these blocks, and LateUpdateProcess pushes them to the renderers, so a change appears only after
 * that runs. UpdateOrderInLayer places the weapon and shield in front of or behind the player
 * according to facing. PlayerFaceFront and PlayerFaceReset undo the player's horizontal mirroring
 * and then restore it. mIsEquipShield records whether a shield is worn, so turning picks matching
 * shield art.
 */
using static Common;
using UnityEngine;

/// <summary>
/// プレイヤー装備オブジェクト管理クラス
/// </summary>
public static class PlayerEquipmentObjectManager
{
    /// <summary>
    /// 状態異常アイコン
    /// </summary>
    static GameObject mConditionIcon = null;
    /// <summary>
    /// プレイヤー武器
    /// </summary>
    static GameObject mPlayerWeapon = null;
    /// <summary>
    /// プレイヤー盾
    /// </summary>
    static GameObject mPlayerShield = null;
    /// <summary>
    /// プレイヤー武器のスプライトレンダラ
    /// </summary>
    static SpriteRenderer mSpriteRendererWeapon = null;
    /// <summary>
    /// プレイヤー盾のスプライトレンダラ
    /// </summary>
    static SpriteRenderer mSpriteRendererShield = null;
    /// <summary>
    /// プレイヤー武器のテクスチャ
    /// </summary>
    static Texture mTextureWeapon = null;
    /// <summary>
    /// プレイヤー盾のテクスチャ
    /// </summary>
    static Texture mTextureSheild = null;
    /// <summary>
    /// 武器のSortingOrder補正値
    /// </summary>
    static int mOrderWeapon;
    /// <summary>
    /// 盾のSortingOrder補正値
    /// </summary>
    static int mOrderShield;

    /// <summary>
    /// 移動方向が反転しているかどうか
    /// </summary>
    static bool mIsInverted;

    /// <summary>
    /// 盾を装備しているかどうか
    /// </summary>
    static bool mIsEquipShield;

    /// <summary>
    /// メインテクスチャID
    /// </summary>
    static int mIdMainTexture;

    /// <summary>
    /// プレイヤー武器のマテリアルプロパティブロック
    /// </summary>
    static MaterialPropertyBlock mMaterialPropertyBlockWeapon;
    /// <summary>
    /// プレイヤー盾のマテリアルプロパティブロック
    /// </summary>
    static MaterialPropertyBlock mMaterialPropertyBlockShield;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    static PlayerEquipmentObjectManager()
    {
        // The property ID is cached once, so later SetTexture calls do not look up "_MainTex" by
        // name.
        mIdMainTexture = Shader.PropertyToID("_MainTex");
        // nullの場合
        if (mConditionIcon == null) {
            // An object named "Player" must be findable when this class is first used, and it
            // needs children with these exact names. If not, the lookups below throw.
            GameObject player = GameObject.Find("Player");
            mConditionIcon = player.transform.Find("ConditionIcon").gameObject;
            mPlayerWeapon = player.transform.Find("PlayerWeapon").gameObject;
            mPlayerShield = player.transform.Find("PlayerShield").gameObject;
            mMaterialPropertyBlockWeapon = new MaterialPropertyBlock();
            mMaterialPropertyBlockShield = new MaterialPropertyBlock();

            // スプライトレンダラを取得
            mSpriteRendererWeapon = mPlayerWeapon.GetComponent<SpriteRenderer>();
            mSpriteRendererShield = mPlayerShield.GetComponent<SpriteRenderer>();
            // GetPropertyBlock copies each renderer's current overrides into its block, so the
            // textures set afterwards are added on top of them.
            mSpriteRendererWeapon.GetPropertyBlock(mMaterialPropertyBlockWeapon);
            mSpriteRendererShield.GetPropertyBlock(mMaterialPropertyBlockShield);

            // テクスチャ初期化
            mTextureWeapon = DataBaseManager.mTextureDatabase.GetTexture(TextureId.PlayerWeaponNone);
            mTextureSheild = DataBaseManager.mTextureDatabase.GetTexture(TextureId.PlayerShieldNone);
            mMaterialPropertyBlockWeapon.SetTexture(mIdMainTexture, mTextureWeapon);
            mMaterialPropertyBlockShield.SetTexture(mIdMainTexture, mTextureSheild);
        }
        // These defaults match facing right: the weapon is one order above the player and the
        // shield one below.
        mOrderWeapon = 1;
        mOrderShield = -1;
        mIsInverted = false;
        mIsEquipShield = false;
    }

    /// <summary>
    /// 武器のテクスチャ設定
    /// </summary>
    /// <param name="texture">テクスチャ</param>
    static void SetTextureWeapon(Texture texture)
    {
        mTextureWeapon = texture;
        mMaterialPropertyBlockWeapon.SetTexture(mIdMainTexture, mTextureWeapon);
    }

    /// <summary>
    /// 盾のテクスチャ設定
    /// </summary>
    /// <param name="texture">テクスチャ</param>
    static void SetTextureSheild(Texture texture)
    {
        mTextureSheild = texture;
        mMaterialPropertyBlockShield.SetTexture(mIdMainTexture, mTextureSheild);
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public static void Init()
    {
        RemoveWeapon();
        RemoveShield();
    }

    /// <summary>
    /// プレイヤーの向きによってSortingOrderを調整し、表示位置を修正
    /// </summary>
    /// <param name="playerDir">プレイヤーが向いている方向</param>
    /// <param name="playerOrder">プレイヤー本体のOrder</param>
    public static void UpdateOrderInLayer(Vector2Int playerDir, int playerOrder)
    {
        // Example: with playerOrder 10, facing right gives the weapon 11 and the shield 9, and
        // facing left gives 9 and 11. When x is 0, the offsets, weapon position and shield texture
        // stay as they were, but the sorting orders below are still rewritten.
        if (playerDir.x > 0)
        {
            mOrderWeapon = 1;
            mOrderShield = -1;
            mPlayerWeapon.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            if (mIsEquipShield)
                SetTextureSheild(DataBaseManager.mTextureDatabase.GetTexture(TextureId.PlayerShieldBack));
            else {
                SetTextureSheild(DataBaseManager.mTextureDatabase.GetTexture(TextureId.PlayerShieldNone));
            }
        }
        else if (playerDir.x < 0)
        {
            mOrderWeapon = -1;
            mOrderShield = 1;
            // When facing left, the weapon is shifted along x by DIR_LEFT_WEAPON_POS. Facing right
            // puts it back at the origin.
            mPlayerWeapon.transform.localPosition = new Vector3((float)Constant.PlayerValue.DIR_LEFT_WEAPON_POS, 0.0f, 0.0f);
            if (mIsEquipShield)
                SetTextureSheild(DataBaseManager.mTextureDatabase.GetTexture(TextureId.PlayerShieldFront));
            else {
                SetTextureSheild(DataBaseManager.mTextureDatabase.GetTexture(TextureId.PlayerShieldFrontNone));
            }
        }
        mPlayerWeapon.GetComponent<SpriteRenderer>().sortingOrder = playerOrder + mOrderWeapon;
        mPlayerShield.GetComponent<SpriteRenderer>().sortingOrder = playerOrder + mOrderShield;
    }

    /// <summary>
    /// プレイヤーの画像を正面に向ける
    /// </summary>
    public static void PlayerFaceFront()
    {
        Vector3 playerScale = CharacterManager.mPlayer.transform.localScale;
        Vector3 conditionIconScale = mConditionIcon.transform.localScale;
        // Only a mirrored player (negative x scale) is flipped. mIsInverted records the flip so
        // PlayerFaceReset can undo exactly this change, and the condition icon is flipped together
        // with the player.
        if (playerScale.x < 0.0f) {
            mIsInverted = true;
            playerScale.x *= -1;
            conditionIconScale.x *= -1;
            CharacterManager.mPlayer.transform.localScale = playerScale;
            mConditionIcon.transform.localScale = conditionIconScale;
            mPlayerWeapon.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        }
    }

    /// <summary>
    /// プレイヤーの向きをリセットする
    /// </summary>
    public static void PlayerFaceReset()
    {
        // Acts only after a flip made by PlayerFaceFront, so calling it without one does nothing.
        // It restores the left-facing weapon offset, because the mirrored state corresponds to
        // facing left.
        if (mIsInverted) {
            mIsInverted = false;
            Vector3 playerScale = CharacterManager.mPlayer.transform.localScale;
            Vector3 conditionIconScale = mConditionIcon.transform.localScale;
            playerScale.x *= -1;
            conditionIconScale.x *= -1;
            CharacterManager.mPlayer.transform.localScale = playerScale;
            mConditionIcon.transform.localScale = conditionIconScale;
            mPlayerWeapon.transform.localPosition = new Vector3((float)Constant.PlayerValue.DIR_LEFT_WEAPON_POS, 0.0f, 0.0f);
        }
    }

    /// <summary>
    /// Orderを設定
    /// </summary>
    /// <param name="playerOrder">プレイヤー本体のOrder</param>
    /// <param name="addOrder">加算Order</param>
    public static void SetOrder(int playerOrder, int addOrder)
    {
        // Both sprites get the same order here, which overrides the front and back offsets until
        // UpdateOrderInLayer runs again.
        mPlayerShield.GetComponent<SpriteRenderer>().sortingOrder = playerOrder + addOrder;
        mPlayerWeapon.GetComponent<SpriteRenderer>().sortingOrder = playerOrder + addOrder;
    }

    /// <summary>
    /// レイトアップデートからの処理
    /// </summary>
    public static void LateUpdateProcess()
    {
        // Pushes the textures held in the blocks to the renderers. Without this call, changes made
        // by SetTextureWeapon or SetTextureSheild never appear.
        mSpriteRendererWeapon.SetPropertyBlock(mMaterialPropertyBlockWeapon);
        mSpriteRendererShield.SetPropertyBlock(mMaterialPropertyBlockShield);
    }

    /// <summary>
    /// 武器を装備する
    /// </summary>
    public static void EquipWeapon()
    {
        SetTextureWeapon(DataBaseManager.mTextureDatabase.GetTexture(TextureId.PlayerWeapon));
    }

    /// <summary>
    /// 武器を取り外す
    /// </summary>
    public static void RemoveWeapon()
    {
        SetTextureWeapon(DataBaseManager.mTextureDatabase.GetTexture(TextureId.PlayerWeaponNone));
    }

    /// <summary>
    /// 盾を装備する
    /// </summary>
    public static void EquipSheild()
    {
        // The shield art follows the player's current image direction, with Right using the back
        // texture. mIsEquipShield is then set so that later turns in UpdateOrderInLayer keep
        // choosing equipped art.
        if (CharacterManager.mPlayer.mImageDirection == PlayerImageDirection.Right)
            SetTextureSheild(DataBaseManager.mTextureDatabase.GetTexture(TextureId.PlayerShieldBack));
        else {
            SetTextureSheild(DataBaseManager.mTextureDatabase.GetTexture(TextureId.PlayerShieldFront));
        }
        mIsEquipShield = true;
    }

    /// <summary>
    /// 盾を取り外す
    /// </summary>
    public static void RemoveShield()
    {
        // The empty-shield art also depends on direction, matching the left and right cases in
        // UpdateOrderInLayer.
        if (CharacterManager.mPlayer.mImageDirection == PlayerImageDirection.Right)
            SetTextureSheild(DataBaseManager.mTextureDatabase.GetTexture(TextureId.PlayerShieldNone));
        else {
            SetTextureSheild(DataBaseManager.mTextureDatabase.GetTexture(TextureId.PlayerShieldFrontNone));
        }
        mIsEquipShield = false;
    }

    /// <summary>
    /// 表示切替
    /// </summary>
    /// <param name="display">表示有無</param>
    public static void UpdateDisplay(bool display)
    {
        // Only the weapon and shield renderers are switched on or off. The condition icon is left
        // as it is.
        mSpriteRendererWeapon.enabled = display;
        mSpriteRendererShield.enabled = display;
    }
}
