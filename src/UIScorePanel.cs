/*
 * Fills a grid with one ranked score cell per entry, reusing cells from earlier calls and
 * instantiating the prefab for the rest, and raises onClickAddFriend when the add-friend button is
 * released. The press handler is attached in OnEnable and detached in OnDisable, so the event only
 * fires while the panel is enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.MiniJSON;

public class UIScorePanel : MonoBehaviour 
{
    public GameObject cachedGameObject;

    [SerializeField]
    UIGrid grid;

    [SerializeField]
    UIScoreCell cellPrefab;

    public event GameDelegate.VoidDelegate onClickAddFriend;
    [SerializeField]
    GameObject addFriendPrefab;
    [SerializeField]
    UIEventListener addFriendListener;
    [SerializeField]
    GameObject addFrdcell;

    List<UIScoreCell> cellList = new List<UIScoreCell>();

	void OnEnable()
    {
        cachedGameObject = gameObject;
        addFriendListener.onPress += HandleOnPressAddFriend;
    }

    void OnDisable()
    {
        addFriendListener.onPress -= HandleOnPressAddFriend;
    }

    public void SetupScore(List<object> scoreData)
    {
        var parent = grid.transform;

        // Each entry must be a Dictionary<string, object> or the cast throws; rank is i + 1, so
        // the first entry shows 1.
        for (int i = 0; i < scoreData.Count; i++)
        {
            if (i < cellList.Count)
            {
                if (cellList[i] != null)
                {
                    cellList[i].SetupCell((i + 1), (Dictionary<string, object>)scoreData[i]);
                }
                else
                {
                    // A destroyed or empty slot is replaced in place, which keeps list positions
                    // aligned with ranks.
                    cellList[i] = CreateCell(parent);                    
                }
            }
            else
            {
                cellList.Add(CreateCell(parent));
            }

            cellList[i].SetupCell((i + 1), (Dictionary<string, object>)scoreData[i]);
        }

        // Asks the grid to lay out its children again, picking up any cells added in this call.
        grid.repositionNow = true;
    }

    public UIScoreCell CreateCell(Transform parent)
    {
        UIScoreCell cell = Instantiate(cellPrefab) as UIScoreCell;
        cell.transform.parent = parent;
        cell.transform.localScale = Vector3.one;

        return cell;
    }

    void HandleOnPressAddFriend(GameObject go, bool state)
    {
        // Only the release, state false, raises the event.
        if (state)
        {
        }
        else
        {
            if (onClickAddFriend != null)
            {
                onClickAddFriend();
            }
        }
    }
}
