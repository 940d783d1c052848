/*
 * Fits the camera viewport to a fixed 9:16 aspect by leaving bars either above and below or at the
 * sides.
 */
using UnityEngine;

public class CameraInit : MonoBehaviour
{
    //横画面を調整する場合は変更する
    public float x_aspect = 9.0f;

    //縦画面を調整する場合は変更する
    public float y_aspect = 16.0f;

    private void Awake()
    {
        //アタッチされたカメラを取得
        Camera camera = GetComponent<Camera>();

        //カメラのアスペクト比を計算
        Rect rect = calcAspect(x_aspect, y_aspect);

        //カメラにアスペクト比を適用
        camera.rect = rect;

    }
    Rect calcAspect(float width, float height)
    {
        //元のアスペクト比を計算
        float originalAspect = width / height;

        //現在の解像度のアスペクト比を計算
        float currentAspect = (float)Screen.width / Screen.height;

        float aspectRatio = currentAspect / originalAspect;

        Rect _rect = new Rect(0, 0, 1f, 1f);

        // For example, 1080x2400 gives 0.45 / 0.5625 = 0.8, so the viewport is height 0.8 at y 0.1
        // with bars above and below. 1920x1080 gives about 3.16, so the viewport is width about
        // 0.32, centred at x about 0.34.
        if (1.0f > aspectRatio)
        {
            _rect.x = 0f;
            _rect.y = (1.0f - aspectRatio) / 2f;
            _rect.width = 1f;
            _rect.height = aspectRatio;

        }
        else
        {
            float num = 1.0f / aspectRatio;
            _rect.x = (1f - num) / 2.0f;
            _rect.y = 0f;
            _rect.width = num;
            _rect.height = 1f;
        }
        return _rect;
    }
}
