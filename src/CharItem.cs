/*
 * Holds one character entry's select and buy buttons for other scripts.
 */
using UnityEngine;
using UnityEngine.UI;
public class CharItem : MonoBehaviour
{
    public Button selectBtn;
    public Button BuyBtn;
}
