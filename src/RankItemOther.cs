/*
 * Holds one leaderboard row's rank and shows its rank number, name and sprite as set by Rank.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RankItemOther : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI txtRank;
    [SerializeField] private TextMeshProUGUI txtName;
    [SerializeField] private Image flat;

    /// <summary>
    /// Public so RankItemPlayer can read it when the two collide.
    /// </summary>
    public int rank;

    public void SetRank(int rank)
    {
        this.rank = rank;
        txtRank.text = (rank).ToString();
    }

    public void SetName(string name)
    {
        txtName.text = name;
    }

    public void SetFlat(Sprite flat)
    {
        this.flat.sprite = flat;
    }
}
