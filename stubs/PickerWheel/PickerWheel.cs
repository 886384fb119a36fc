// Stand-in for EasyUI's PickerWheel: picks a random piece and turns the wheel onto it with DOTween.
using DG.Tweening;
using UnityEngine;

namespace EasyUI.PickerWheelUI
{
    public class PickerWheel : MonoBehaviour
    {
        [SerializeField] Transform wheelCircle;
        [SerializeField] int piecesCount = 8;
        [SerializeField] float spinDuration = 4;
        public bool IsSpinning;
        public int SelectedIndex = -1;

        public void Spin()
        {
            if (IsSpinning) return;
            IsSpinning = true;
            int pieces = Mathf.Max(1, piecesCount), index = Random.Range(0, pieces);
            Transform wheel = wheelCircle != null ? wheelCircle : transform;
            // Three whole turns on from where the wheel stands, then on to the piece, always clockwise.
            float z = wheel.eulerAngles.z, way = Mathf.Repeat(index * 360f / pieces + z, 360);
            wheel.DORotate(new Vector3(0, 0, z - (360 * 3 + way)), spinDuration).OnComplete(() =>
            {
                IsSpinning = false;
                SelectedIndex = index;
                Debug.Log("Wheel stopped on piece " + index);
            });
        }
    }
}
