/*
 * Gives an object its examine action. Each examination posts an Examine event, picks a line
 * according to examineBehaviour, and has the player say it through ISay. Linear modes read
 * examineText at examineCount, which countExaminations advances after the pick by wrapping,
 * sticking at the last line, or counting on past the end. Random picks come from the shared
 * defaults or from RandomText.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Vexe.Runtime.Types;

namespace VELRALIX
{
    [Serializable]
    [DefineCategory("Examinable", 2.8f, "examineText", "useRandomDefaultsTexts", "RandomText", "examineCount", "examineBehaviour")]
    [RequireComponent(typeof(InteractiveObject))]
    public class Examinable : Actions
    {
        [Comment("It affects the variations in the player speech when examinig \n[LinearText]: Go through the linear list then repeat from beggining \n[LinearThenLast] Go through the linear list then repeat the last.\n[LinearThenRandom] Go through the linear list then through the random list. \n[RandomText] Get a random text from the list")]
        public examineType examineBehaviour = examineType.LinearText;

        [Display(Seq.LineNumbers | Seq.PerItemRemove)]
        [Paragraph]
        [PerItem("Paragraph")]
        public string[] examineText;

        [VisibleWhen("!useRandomDefaultsTexts")]
        public string[] RandomText;

        /// <summary>
        /// Index of the next linear text; only countExaminations changes it after Awake.
        /// </summary>
        private int examineCount;

        public bool useRandomDefaultsTexts=true;


        public enum examineType
        {
            LinearText,
            LinearThenLastText,
            LinearThenRandomText,
            RandomText

        }

        void Awake()
        {
            examineCount = 0;
            // ActionID is set to Examine here and in Reset alike.
            ActionID = ActorActions.Examine;
        }

        public override void Reset()
        {
            MoveActorBeforeAction = false;
            ActionID = ActorActions.Examine;
        }

        public override IEnumerator ExecuteAction()
        {
            interactiveObject.PostEvent(ActorActions.Examine);

            string _speech = string.Empty;
            // The text is chosen before the counter moves, so the first examination reads index 0.
            switch (examineBehaviour)
            {
                case examineType.LinearText:
                    _speech = ExamineLinear();
                    countExaminations();
                    break;
                case examineType.LinearThenLastText:
                    _speech = ExamineLinear();
                    countExaminations();
                    break;
                case examineType.LinearThenRandomText:
                    _speech = ExamineLinearThenRandom();
                    countExaminations();
                    break;
                // Random mode never advances the counter.
                case examineType.RandomText:
                    _speech = ExamineRandom();
                    break;
            }
            // Spoken by the player; the action ends only when that speech ends.
            yield return StartCoroutine(VELRALIX_Player.ii.ISay(_speech));
        }

        public string ExamineLinear()
        {
            // Every caller reaches this index only while examineCount is below examineText.Length.
            if (examineText.Length > 0)
            {
                return examineText[examineCount];
            }
            // An empty examineText falls back to the random texts.
            return ExamineRandom();
        }

        /// <summary>
        /// The shared default texts, or the own RandomText when useRandomDefaultsTexts is off and
        /// the list has entries.
        /// </summary>
        public string ExamineRandom()
        {
            return useRandomDefaultsTexts || RandomText.Length == 0 ? VELRALIX_Defaults.ii.GetExamineDefaults() : RandomText[UnityEngine.Random.Range(0, RandomText.Length)];
        }

        public string ExamineLinearThenRandom()
        {
            // The mode check means a call from any other mode always yields a random text.
            if (examineBehaviour == examineType.LinearThenRandomText)
            {
                // Once the linear texts are used up, every later examination gives a random
                // text.
                if (examineCount < examineText.Length)
                {
                    return ExamineLinear();
                }
                else
                    return ExamineRandom(); 
            }
            return ExamineRandom();
        }

        private void countExaminations()
        {
            // LinearText with 3 texts reads 0, 1, 2, 0, 1, ...; with none, the counter goes to 1
            // and straight back to 0.
            if (examineBehaviour == examineType.LinearText)
            {
                examineCount++;
                if (examineCount >= examineText.Length)
                {
                    examineCount = 0;
                }
            }

            // LinearThenLastText with 3 texts reads 0, 1, 2, 2, ...; with none, length - 1 is -1
            // and the counter never moves.
            if (examineBehaviour == examineType.LinearThenLastText)
            {
                if (examineCount < examineText.Length - 1)
                {
                    examineCount++;
                }
            }

            // LinearThenRandomText counts without limit; ExamineLinearThenRandom switches to
            // random once it reaches examineText.Length.
            if (examineBehaviour == examineType.LinearThenRandomText)
            {
                examineCount++;
            }
        }
    }
}
