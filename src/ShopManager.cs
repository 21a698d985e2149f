/*
 * Runs the character shop. Start lays the previews out in a row factorSpace apart, records one
 * target position per character in point, and loads each unlock flag from PlayerPrefs. Update
 * refreshes the name, the coin count and the button state. clickNext and clickBack move
 * indexSelect and slide this object toward point[indexSelect], and clickBuy either selects an
 * unlocked character or spends coins to unlock it. Coins, the selection and the unlocks all live
 * in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class ShopManager : MonoBehaviour
{
    public float factorSpace;
    public CharacterData[] players;
    public int indexSelect;
    private int selecCorrect;

    public Text txtNomePersonagem;
    public Text txtButton;
    public Text txtCoins;
    public Button btnBuy;

    List<Vector3> point = new List<Vector3>();

    void Start()
    {
        selecCorrect = PlayerPrefs.GetInt("SelectPlayer");
        Vector3 position = Vector3.zero;
        for (int i = 0; i < players.Length; i++)
        {
            // Example with factorSpace 3: preview 2 sits at local x 6, and point[2] is this
            // object's start shifted left by 6, which cancels that offset.
            players[i].player.transform.localPosition = new Vector3(position.x + (i * factorSpace), 0, -4);
            point.Add(new Vector3(-1 * (position.x + (i * factorSpace)) + transform.position.x, transform.position.y, transform.position.z));

            // Character 0 is unlocked whatever PlayerPrefs holds.
            if (i == 0)
            {
                players[i].isUnLock = true;
            }
            else
            {
                Debug.Log(PlayerPrefs.GetString("Player_" + i));
                // GetString returns an empty string for a missing key, so a character that was
                // never bought stays locked.
                if (PlayerPrefs.GetString("Player_" + i) == string.Empty)
                {
                    players[i].isUnLock = false;
                }
                else
                {
                    // The stored text comes from true.ToString() in clickBuy, so it parses back as
                    // true.
                    players[i].isUnLock = bool.Parse(PlayerPrefs.GetString("Player_" + i));
                }
            }
        }
    }

    void Update()
    {
        txtNomePersonagem.text = players[indexSelect].name;
        // Pads to six digits, so 42 coins shows as "000042".
        txtCoins.text = PlayerPrefs.GetInt("Coins").ToString("000000");

        if (players[indexSelect].isUnLock)
        {
            if (PlayerPrefs.GetInt("SelectPlayer") == indexSelect)
            {
                txtButton.text = "Selected";

                btnBuy.interactable = false;

            }
            else
            {
                btnBuy.interactable = true;
                txtButton.text = "Select";
            }
        }
        else
        {
            btnBuy.interactable = true;

            txtButton.text = "Buy " + players[indexSelect].price;
        }
    }

    public void clickBuy()
    {
        if (players[indexSelect].isUnLock == true)
        {
            PlayerPrefs.SetInt("SelectPlayer", indexSelect);
        }
        else
        {
            // Nothing happens when coins are short. Example: 500 coins and a price of 300 leave
            // 200 and unlock the character, but they do not select it.
            if (PlayerPrefs.GetInt("Coins") >= players[indexSelect].price)
            {
                int temp = PlayerPrefs.GetInt("Coins");
                temp -= players[indexSelect].price;
                PlayerPrefs.SetInt("Coins", temp);
                PlayerPrefs.SetString("Player_" + indexSelect.ToString(), true.ToString());
                players[indexSelect].isUnLock = true;
                unlockAchiev();
            }
        }
    }

    public void clickNext()
    {
        indexSelect++;
        // Caps the index at the last character. clickBack below caps it at 0.
        if (indexSelect >= players.Length-1)
        {
            indexSelect = players.Length-1;
        }

        // Each click starts another coroutine. All of them read point[indexSelect] every frame, so
        // they chase the same target.
        StartCoroutine(MoveToPoint());
    }

    public void clickBack()
    {
        indexSelect--;
        if (indexSelect <= 0)
        {
            indexSelect = 0;
        }

        StartCoroutine(MoveToPoint());
    }

    IEnumerator MoveToPoint()
    {
        // Lerp covers 10 * deltaTime of the gap per frame, about a sixth at 60 fps. After that the
        // last 0.01 units are snapped.
        while (Vector3.Distance(transform.position, point[indexSelect]) > 0.01f)
        {
            transform.position = Vector3.Lerp(transform.position, point[indexSelect], 10 * Time.deltaTime);

            yield return 0;     
        }
        transform.position = point[indexSelect];
    }

    /// <summary>
    /// Indices 1 to 12 each report a matching achievement at 100%, and any other index reports
    /// nothing.
    /// </summary>
    private void unlockAchiev() {
        if (indexSelect == 1)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_01", 100.0f, (bool success) => { });
        }
        else if (indexSelect == 2)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_02", 100.0f, (bool success) => { });
        }
        else if (indexSelect == 3)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_03", 100.0f, (bool success) => { });
        }
        else if (indexSelect == 4)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_04", 100.0f, (bool success) => { });
        }
        else if (indexSelect == 5)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_05", 100.0f, (bool success) => { });
        }
        else if (indexSelect == 6)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_06", 100.0f, (bool success) => { });
        }
        else if (indexSelect == 7)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_07", 100.0f, (bool success) => { });
        }
        else if (indexSelect == 8)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_08", 100.0f, (bool success) => { });
        }
        else if (indexSelect == 9)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_09", 100.0f, (bool success) => { });
        }
        else if (indexSelect == 10)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_10", 100.0f, (bool success) => { });
        }
        else if (indexSelect == 11)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_11", 100.0f, (bool success) => { });
        }
        else if (indexSelect == 12)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_12", 100.0f, (bool success) => { });
        }
    }

    /// <summary>
    /// Serializable so the inspector can edit each entry. isUnLock is overwritten from PlayerPrefs
    /// in Start.
    /// </summary>
    [System.Serializable]
    public class CharacterData
    {
        public GameObject player;
        public string name;
        public int price;
        public bool isUnLock;
    }
}
