/*
 * Rebuilds a scroll grid of application entries: OnEnable finds the grid, and each UpdateApply
 * call clears the old rows, makes one "ApplyItem" prefab per member, hands it that member and asks
 * the grid to lay itself out again.
 */
using UnityEngine;
using Fentedor.Guild;
using System.Collections.Generic;

public class ApplyPanel : MonoBehaviour {

    private GameObject m_Grid;

    void OnEnable() {
        InitComponent();
    }

    public void UpdateApply(List<YYMember> applys) {

        this.Clear();

        for (int i = 0; i < applys.Count; i++) {
            GameObject obj = NGUITools.AddChild(m_Grid, (GameObject)Resources.Load("ApplyItem"));
            obj.GetComponent<ApplyItem>().InitItem(applys[i]);
        }

        m_Grid.GetComponent<UIGrid>().repositionNow = true;
    }

    private void InitComponent() {
        m_Grid = transform.FindChild("Scrollviwe/Grid").gameObject;
    }

    private void Clear() {
        if (m_Grid == null) {
            return;
        }
        // Destroy takes effect at the end of the frame, so childCount stays the same while this
        // loop runs.
        for (int i = 0; i < m_Grid.transform.childCount; i++) {
            Destroy(m_Grid.transform.GetChild(i).gameObject);
        }
        m_Grid.GetComponent<UIGrid>().repositionNow = true;
    }
}
