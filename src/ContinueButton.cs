/*
 * Runs a four-second countdown on a circular image. If neither the continue nor the no-continue
 * button was pressed first, it calls GameManager.DontContinue when the countdown runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinueButton : MonoBehaviour
{
    [SerializeField] private GameManager _gameManager;
    [SerializeField] private Image _circleImage;
    private bool _isContinue = false; 
    private bool _isNoContinue = false;
    private float _endTime = 4f;

    private void Update()
    {
        if(_isContinue || _isNoContinue) {
            return;
        }
        // Each frame removes deltaTime/4 of fill, so a full fill of 1 empties in 4 seconds.
        _circleImage.fillAmount -= 1 / _endTime * Time.deltaTime;
        if (_circleImage.fillAmount <= 0)
        {
            _gameManager.DontContinue();

            // Destroys only this component, so DontContinue is called once and the image stays on
            // screen.
            Destroy(this);
        }
    }

    public void IsContinueToOn()
    {
        _isContinue = true;
    }

    public void IsNoContinueToOn()
    {
        _isNoContinue = true;
    }
}
