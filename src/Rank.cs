/*
 * Builds a leaderboard of named rows around a stored start rank and positions the row container by
 * the player's rank. Awake loads the start rank or rolls one, wires the next button to spawn rows
 * above and below it, then saves a lower start rank. OnEnable places the container from the
 * player's stats rank. OnCollideRankItem is reached through SendMessage from RankItemPlayer and
 * shifts the container relative to the last rank it was aligned to.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class Rank : MonoBehaviour
{
    /// <summary>
    /// Row prefab; it must carry a RankItemOther, since each spawned row is configured through that
    /// component.
    /// </summary>
    [SerializeField] private GameObject item;
    [SerializeField] private Transform parent;
    [SerializeField] private RankItemPlayer itemPlayer;
    [SerializeField] private int numberOfItemAbove;
    [SerializeField] private int numberOfItemBelow;
    [SerializeField] private float itemOffset;
    /// <summary>
    /// Each row gets one of these at random, so the array must hold at least one sprite or the
    /// index fails.
    /// </summary>
    [SerializeField] private Sprite[] flats;
    [SerializeField] private DG.Tweening.Ease ease;
    [SerializeField] private Button btnNext;
    [SerializeField] private PlayerStatsSO playerStats;
    private int playerRank;
    /// <summary>
    /// Rank the container was last aligned to; OnEnable seeds it and each collision replaces it, so
    /// every shift is relative to the previous one.
    /// </summary>
    private int currentRank;

    private void Awake()
    {
        // Stored start rank, or a random one in the start range when the key has never been
        // written.
        int offsetRank = UnityEngine.PlayerPrefs.GetInt("startRank", Random.Range(Utils.START_RANK_MIN, Utils.START_RANK_MAX));
        btnNext.onClick.AddListener(() =>
        {
            // Rows above get ranks offsetRank-1 down to offsetRank-numberOfItemAbove, e.g. 600
            // with 3 rows gives 599, 598 and 597.
            for (int i = 0; i < numberOfItemAbove; i++)
            {
                Transform newItem = Instantiate(item, parent).transform;
                newItem.GetComponent<RankItemOther>().SetRank(offsetRank - (i + 1));

                newItem.GetComponent<RankItemOther>().SetName(Utils.NAMES[offsetRank - (i + 1)]);
                newItem.GetComponent<RankItemOther>().SetFlat(flats[Random.Range(0, flats.Length)]);
            }

            // Rows below count up from offsetRank+1, and their names index NAMES, so
            // offsetRank+numberOfItemBelow must stay under its 1100 entries.
            for (int i = 0; i < numberOfItemBelow; i++)
            {
                Transform newItem = Instantiate(item, parent).transform;
                newItem.GetComponent<RankItemOther>().SetRank(offsetRank + (i + 1));
                newItem.GetComponent<RankItemOther>().SetName(Utils.NAMES[offsetRank + (i + 1)]);
                newItem.GetComponent<RankItemOther>().SetFlat(flats[Random.Range(0, flats.Length)]);
            }
        });
        // Runs during Awake, before any click, so it saves the loaded value minus 4, e.g. 600 is
        // saved as 596, but never less than numberOfItemAbove, so every row above keeps a name.
        UnityEngine.PlayerPrefs.SetInt("startRank", Mathf.Max(offsetRank - 4, numberOfItemAbove));
    }

    private void OnCollideRankItem(int rank)
    {
        
        // Moves by the rank difference: with currentRank 600, rank 598 and itemOffset 40, y drops
        // by 80; a higher rank raises it instead.
        parent.transform.localPosition = new Vector3(parent.transform.localPosition.x, parent.transform.localPosition.y - ((currentRank - rank)* itemOffset), parent.transform.localPosition.z);
        currentRank = rank;
    }
    private void OnEnable()
    {
        itemPlayer.SetRank(playerStats.rank);
        currentRank = playerStats.rank;

        // Absolute placement, unlike the relative shifts on collision: rank 10 with itemOffset 40
        // puts the container at y 400.
        parent.transform.localPosition = new Vector3(parent.transform.localPosition.x, playerStats.rank * itemOffset, parent.transform.localPosition.z);
    }
}
