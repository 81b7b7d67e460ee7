/*
 * Builds the phablet's datalog list. Each datalog gets a button made from buttonPrefab under
 * buttonPanel, labelled with the log's title, and clicking it shows that log's ID, title, author,
 * body and portrait in the right panel. PopulateDataLogs does this for a whole list.
 */
using System.Collections.Generic;
using UnityEngine;
using Vexe.Runtime.Types;
using UnityEngine.UI;
using VELRALIX;
using VELRALIX.UI.PhabletPanels;

namespace VELRALIX.UI.PhabletPanels
{
    public class ContentPanel : BetterBehaviour
    {
        public LeftPanel leftPanel;

        [Show]
        public void PopulateDataLogs(List<Datalog> datalogList)
        {
            foreach(Datalog log in datalogList)
            {
                leftPanel.addDatalog(log);
            }
        }

        public class LeftPanel
        {
            public GameObject buttonPanel;
            public GameObject buttonPrefab;
            public RightPanel rightPanel;

            [Show]
            public void addDatalog(Datalog log)
            {
                GameObject newButton = GameObject.Instantiate(buttonPrefab);
                newButton.transform.SetParent(buttonPanel.transform);
                // SetParent keeps world position and scale by default, so the local scale is reset
                // to one after parenting.
                newButton.transform.localScale = Vector3.one;
                newButton.GetComponentInChildren<Text>().text = log.Title;
                // The lambda captures this log, so each button shows its own entry when clicked.
                newButton.GetComponent<Button>().onClick.AddListener(() => { ClickedButton(log); });
            }

            public void ClickedButton(Datalog log)
            {
                rightPanel.title.text = log.ID;
                rightPanel.subtitle.text = log.Title;
                rightPanel.userName.text = log.Username;
                rightPanel.body.text = log.Body;
                rightPanel.portrait.sprite = Utilities.GetUserPortrait(log.Username);
            }
        }

        public class RightPanel
        {
            public Text title;
            public Text subtitle;
            public Text userName;
            public Text body;
            public Image portrait;
        }


        
    }
}
