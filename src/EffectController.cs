/*
 * Moves and removes one spawned effect object. Init places it, adds it to the EffectInfo count,
 * and stores its exit rule and per-frame move. LateUpdate then destroys it once that rule is met
 * and shifts it by the move. Init has to run before the first LateUpdate, which reads the animator
 * and rule that Init sets. Each destroy path calls EffectInfo.DestroyEffect to balance the
 * AddEffect.
 */
using UnityEngine;
using System;
using static Common;

public class EffectController : MonoBehaviour
{
    //エフェクト消える条件
    private EffectExitConditions mEffectExitConditions;
    //モーションを管理するアニメーターを取得
    Animator mAnimator;

    //移動系エフェクト用
    private Vector3 mTargetPos;
    //移動量
    private Vector3 mMoveVec;

    void LateUpdate()
    {

        //アニメーション再生が終わったら消える処理
        if (mEffectExitConditions == EffectExitConditions.AnimFinish || mEffectExitConditions == EffectExitConditions.PlaybackEnd)
        {
            // normalizedTime reaches 1 when the current layer 0 state has played through once.
            if (this.mAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
            {
                EffectInfo.DestroyEffect();
                Destroy(gameObject);
            }
        }

        //飛ぶ攻撃到着後消える処理
        if (mEffectExitConditions == EffectExitConditions.ArraivedTarget)
        {
            //デスタンス程度の、距離で存在判定
            if (Common.GetDistatnce(this.transform.position,mTargetPos) <= 16)
            {
                EffectInfo.DestroyEffect();
                Destroy(gameObject);
            }

        }

        this.transform.position += mMoveVec;

    }

    public void Init(Vector3 pos, EffectExitConditions effectExit, Vector3 move)
    {
        //モーションを管理するアニメーターを取得
        mAnimator = GetComponent<Animator>();

        //表示座標取得
        this.transform.position = pos;

        //演出数計算に入れる
        EffectInfo.AddEffect();

        //演出の描画優先(これ以降に描画する演出がない場合)
        this.GetComponent<SpriteRenderer>().sortingOrder = 10000;

        //演出停止条件代入
        mEffectExitConditions = effectExit;

        //移動ベクトルの初期化
        mMoveVec = Vector3.zero;
        //ベクトルの指定があれば、代入
        if(move != Vector3.zero)
        {
            // This value is kept only for the other exit rules. For ArraivedTarget it is
            // overwritten below with a 16-unit step toward the target; a target 48 units to the
            // right gives (16, 0, 0).
            mMoveVec = move;
        }

        //移動終了の演出であれば、コンバート先座標を求める
        if (mEffectExitConditions == EffectExitConditions.ArraivedTarget)
        {
            //対象のポジション取得
            mTargetPos = DungeonSquareManager.GetSquareOriginalPos(RunningActionInfo.GetTargetPos());
            //対象のポジション取得 - 演出自身の場所を正規化して、16を掛け算
            mMoveVec = Vector3.Normalize(mTargetPos - this.transform.position) * 16;
        }
    }
}
