/*
 * Abstract serializable base for cutscene steps: subclasses supply begin and end coroutines,
 * alongside hidden started and ended flags and start and end delays limited to 0–10 in the
 * inspector.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using VELRALIX;
using VELRALIX.Usables;
using IOU;
using Vexe.Runtime.Types;



namespace VELRALIX
{
	[Serializable]
	public abstract class CutSceneAction
	{
		[Hide]public bool started;
		[Hide]public bool ended;
		[Category("Delay"), Show, fSlider(0f, 10f)]
		public float startDelay = 0f;
		[Category("Delay"),Show, fSlider(0f, 10f)]
		public float endDelay = 0f;
		public abstract IEnumerator IBegin();
		public abstract IEnumerator IEnd();

	}
}
