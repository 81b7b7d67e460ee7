/*
 * Adds a list of items to an openable. TakeItem says the closed text while Closed and removes the
 * first item while Open, doing nothing in any other state. autoExamineItems builds one sentence
 * listing the items, or returns a stock empty-container line.
 */
using UnityEngine;
using System.Collections.Generic;

using Vexe;
using Vexe.Runtime.Validation.Attributes;
using Vexe.Runtime;
using Vexe.Runtime.Helpers;
using Vexe.Runtime.Types;

/// <summary>
/// Container variant of VELRALIX_Openable whose Items list is looted front to back, one item per
/// TakeItem call.
/// </summary>
public class VELRALIX_OpenableContainer : VELRALIX_Openable {

	[Tooltip("Text the player will say the contents of the container when open. Specified in defaults \n else it will use, the openable 'open' custom text")]
	public bool AutoExamineItems;

	[Header("Container Module")]
	[Header("----------------------------------------------------------------")]
	[Space(2)]
	public List<VELRALIX_Item> Items = new List<VELRALIX_Item>();

	 public void TakeItem(){

		if (state == DoorStates.Closed) {
			VELRALIX_Player.ii.Say(closedText);
		}
		if (state == DoorStates.Open) {
			RemoveFirstItem();
		}

    }

	 public void RemoveFirstItem(){

		if(Items.Count > 0){
			Items.RemoveAt(0);
		}
		else{
			VELRALIX_Player.ii.Say(VELRALIX_Defaults.ii.GetContainerDefaults());
		}

	}

	public string autoExamineItems(){

        string speech = string.Empty;

        if (Items.Count == 0){
            speech = VELRALIX_Defaults.ii.GetContainerDefaults();
        }
        else{

            speech = VELRALIX_Defaults.ii.GetContainerAutoItemText();

            for (int i = 0; i < Items.Count; i++){

                speech = speech + " " + Items[i].getFriendlyName();

                // Joins names as a list: for A, B, C the loop adds " ," after A, " and" after B
                // and "." after C, giving "<intro> A , B and C.". One item gets only the period.
                if (i == Items.Count - 2){
                    speech += " and";
                }
                else if (i < Items.Count - 2){
                    speech += " ,";
                }
                else{
                    speech += ".";
                }

            }

        }

        return speech;
    }
}
