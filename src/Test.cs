/*
 * Spins the picker wheel each time the button is clicked, through a listener added once in Start;
 * Update is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using EasyUI.PickerWheelUI;
public class Test : MonoBehaviour
{
    [SerializeField] private PickerWheel pickerWheel;
    [SerializeField] private Button button;
    void Start()
    {
        button.onClick.AddListener(()=>
        {
        pickerWheel.Spin();    
        });

    }

    void Update()
    {
        
    }
}
