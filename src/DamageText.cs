/*
 * A floating damage number on the UI canvas. Init sets the text, pushes the Rigidbody2D upward and
 * schedules destruction after mDeleteTime seconds. Each frame, Update maps the stored world square
 * through the main camera into canvas-local coordinates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DamageText : MonoBehaviour
{
    [SerializeField]
    float mDeleteTime; //消えるまでの時間
    RectTransform mThisRect; //座標の更新のため
    Vector3 mWorldSquarePos; //ワールドのマス座標

    void Update()
    {
        Vector2 UIPos; //表示位置
        Vector2 vScreenPoint = RectTransformUtility.WorldToScreenPoint(Camera.main, mWorldSquarePos); //マス座標をスクリーン座標に変換
        RectTransformUtility.ScreenPointToLocalPointInRectangle(UIManager.GetCanvasRectTransform(), vScreenPoint, Camera.main, out UIPos); //スクリーン座標をUI座標に変換
        // Rewriting localPosition each frame keeps the number over its square as the camera moves.
        mThisRect.localPosition = UIPos; //プレハブの座標を　UI座標　に更新
        //消す
        StartCoroutine(DestroyObject());
    }

    IEnumerator DestroyObject()
    {
        yield return new WaitForSeconds(mDeleteTime);
        Destroy(this.gameObject);
    }

    public void Init(Vector3 pos, int  damage)
    {
        // Init must run before the first Update, because Update reads mThisRect and
        // mWorldSquarePos.
        mThisRect = GetComponent<RectTransform>();
        mWorldSquarePos = pos;
        GetComponent<Text>().text = damage.ToString();
        //上向きに力を加える
        GetComponent<Rigidbody2D>().AddForce(new Vector3(0, 300f, 0));
        //消える
        StartCoroutine(DestroyObject());
    }

}
