/*
 * Runs debug commands typed into one input field. AddGoldToCheat matches the field's text to pick
 * a single action: an exact keyword either resets dungeon timing or calls RefreshAllPetSkill, a
 * number with a trailing letter adds that amount of one resource, and any other text is added as
 * gold. DeleteSave hands off to the save manager.
 */
using UnityEngine;
using UnityEngine.UI;
using GFramework;
using TapOrcUtility;

public class PopUpCheat : MonoBehaviour {

    public InputField inputField;

    public void AddGoldToCheat()
    {
        // Empty text does nothing. The exact keywords are tested before the suffix checks, so the
        // order of the branches decides which action a text gets.
        if (inputField.text != string.Empty)
        {
            if (inputField.text == "DAY")
            {
                // Stepping back one day and then forward in whole days keeps the time of day. It
                // leaves mDungeonTime at the first such value later than one day ago. For example,
                // a time 5 hours ahead becomes 19 hours ago and the loop never runs.
                Singleton<DungeonManager>.instance.mDungeonTime = Singleton<DungeonManager>.instance.mDungeonTime.AddDays(-1);

                int count = 0;

                while (Singleton<DungeonManager>.instance.mDungeonTime.CompareTo(System.DateTime.Now.AddDays(-1)) <= 0)
                {
                    count++;
                    Singleton<DungeonManager>.instance.mDungeonTime = Singleton<DungeonManager>.instance.mDungeonTime.AddDays(1);
                }

                // The dungeon button is shown only while the stored time is earlier than now.
                SingletonMono<CanvasManager>.instance.mDungeonBtn.gameObject.SetActive(Singleton<DungeonManager>.instance.mDungeonTime.CompareTo(System.DateTime.Now) < 0);

                Singleton<DungeonManager>.instance.RefreshUI();
            }
            else if (inputField.text == "PETSKILL")
            {
                SingletonMono<PetManager>.instance.RefreshAllPetSkill();
            }
            else if (inputField.text.EndsWith("R"))
            {
                // TrimEnd strips every trailing 'R', so "50R" adds 50 relics and "5RR" adds 5.
                // Text that is not an integer after trimming makes Convert.ToInt32 throw.
                SingletonMono<GoldManager>.instance.AddRelic(System.Convert.ToInt32(inputField.text.TrimEnd(new char[] { 'R' })));
            }
            else if (inputField.text.EndsWith("D"))
            {
                SingletonMono<GoldManager>.instance.AddDiamond(System.Convert.ToInt32(inputField.text.TrimEnd(new char[] { 'D' })));
            }
            else if (inputField.text.EndsWith("C"))
            {
                SingletonMono<GoldManager>.instance.AddNoelCandy(System.Convert.ToInt32(inputField.text.TrimEnd(new char[] { 'C' })));
            }
            else if (inputField.text.EndsWith("E"))
            {
                // The same count goes to both normal and legend eggs, so "3E" adds three of each.
                SingletonMono<PetManager>.instance.AddNormalEgg(System.Convert.ToInt32(inputField.text.TrimEnd(new char[] { 'E' })));
                SingletonMono<PetManager>.instance.AddLegendEgg(System.Convert.ToInt32(inputField.text.TrimEnd(new char[] { 'E' })));
            }
            else
            {
                // Any other text is handed to TapOrcNumber to parse as a gold amount.
                SingletonMono<GoldManager>.instance.AddGold(new TapOrcNumber(inputField.text));
            }
        }
        
    }

    public void DeleteSave()
    {
        Singleton<SaveGameManager>.instance.DeleteSave();
    }
}
