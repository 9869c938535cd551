/*
 * Holds the quiz questions for one stage. Five seconds after start, it requests the stage's
 * question list from the room server over REST, parses the JSON reply and sorts each entry by
 * grade into the easy, middle or difficult list. Callers first call RndMethod for a grade, which
 * stores a random index. They then read the question and its four answers with GetData through
 * that shared index, and remove the entry with DeleteData. The instance is exposed through the
 * static Instance field and GetInstance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using SimpleJSON;
using UXLib.Models;
using UXLib.Connect;
using UXLib;

/// <summary>
/// One question with four answers, filled from one element of the server's stage_data_list.
/// </summary>
public class DataClass
{
    public string ques;
    public string answ_1;
    public string answ_2;
    public string answ_3;
    public string answ_4;
}

public class WebDatabase_DradaVex : MonoBehaviour
{
    /// <summary>
    /// Sent as the stage_name query parameter, so it selects which question set the server returns.
    /// </summary>
    public string stageName;
    public List<DataClass> webEasyData;
    public List<DataClass> webMiddleData;
    public List<DataClass> webDifficultData;
    /// <summary>
    /// Set by the last RndMethod call and read by both GetData and DeleteData, so RndMethod must
    /// run for the same grade before either of them.
    /// </summary>
    int index = 0;
    /// <summary>
    /// Assigned in Awake; if several instances exist, the last one to wake is the one kept.
    /// </summary>
    public static WebDatabase_DradaVex Instance;

    /// <summary>
    /// Creating the lists here means they are empty rather than null until the download in Start
    /// fills them.
    /// </summary>
    void Awake()
    {
        Instance = this;

        webEasyData = new List<DataClass>();
        webMiddleData = new List<DataClass>();
        webDifficultData = new List<DataClass>();
    }
    IEnumerator Start()
    {
        // Until this wait and the request finish, all three lists stay empty.
        yield return new WaitForSeconds(5);
        string uid = "DS";
        // Builds a GET on port 3010 with uid DS and this stage name and an empty body; the
        // returned string is used at once, so the reply is in hand before parsing.
        string recData = UXRestConnect.RequestURL("http://" + UXConnectController.ROOM_SERVER_IP + ":3010", "/gamedata/dradavex/gamedata/?uid=" + uid + "&stage_name=" + stageName, UXRestConnect.REST_METHOD_GET, string.Empty);
        Debug.Log("http://" + UXConnectController.ROOM_SERVER_IP + ":3000/gamedata/dradavex/gamedata/?uid=" + uid + "&stage_name=" + stageName);
        Debug.Log("recData : " + recData);
        var N = JSON.Parse(recData);
        string rec = N["gp_ack"];        

        // Entries are read only when gp_ack is cmd_ok; any other reply leaves all three lists
        // empty.
        bool result = (rec == "cmd_ok");
        if (result)
        {
            JSONArray arr = N["stage_data_list"].AsArray;
            for (int i = 0; i < arr.Count; i++)
            {
                Debug.Log("ARRAY [" + i + "] : " + arr[i]);
                // An entry whose grade is not easy, middle or difficult matches no case and is
                // dropped.
                switch ((string)arr[i]["grade"])
                {
                    case "easy":
                        {
                            DataClass insert = new DataClass();
                            insert.ques = arr[i]["ques"];
                            insert.answ_1 = arr[i]["answ_1"];
                            insert.answ_2 = arr[i]["answ_2"];
                            insert.answ_3 = arr[i]["answ_3"];
                            insert.answ_4 = arr[i]["answ_4"];
                            webEasyData.Add(insert);
                            insert = null;
                        }
                        break;
                    case "middle":
                        {
                            DataClass insert = new DataClass();
                            insert.ques = arr[i]["ques"];
                            insert.answ_1 = arr[i]["answ_1"];
                            insert.answ_2 = arr[i]["answ_2"];
                            insert.answ_3 = arr[i]["answ_3"];
                            insert.answ_4 = arr[i]["answ_4"];
                            webMiddleData.Add(insert);
                            insert = null;
                        }
                        break;
                    case "difficult":
                        {
                            DataClass insert = new DataClass();
                            insert.ques = arr[i]["ques"];
                            insert.answ_1 = arr[i]["answ_1"];
                            insert.answ_2 = arr[i]["answ_2"];
                            insert.answ_3 = arr[i]["answ_3"];
                            insert.answ_4 = arr[i]["answ_4"];
                            webDifficultData.Add(insert);
                            insert = null;
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Removes the entry at the stored index from the named grade's list, so the same question is
    /// not handed out again. An unknown grade does nothing, and RemoveAt throws if the index is
    /// outside the list.
    /// </summary>
    public void DeleteData(string grade)
    {
        switch (grade)
        {
            case "easy":
                webEasyData.RemoveAt(index);
                break;

            case "middle":
                webMiddleData.RemoveAt(index);
                break;

            case "difficult":
                webDifficultData.RemoveAt(index);
                break;
        }
    }
    /// <summary>
    /// Picks a random position in the grade's list. Random.Range with int arguments excludes the
    /// upper bound, so with 7 questions the index is 0 to 6. An empty list gives 0, and reading
    /// that index then throws. An unknown grade leaves the index unchanged.
    /// </summary>
    public void RndMethod(string grade)
    {
        switch (grade)
        {
            case "easy":
                {
                    index = UnityEngine.Random.Range(0, webEasyData.Count);
                }
                break;
            case "middle":
                {
                    index = UnityEngine.Random.Range(0, webMiddleData.Count);
                }
                break;
            case "difficult":
                {
                    index = UnityEngine.Random.Range(0, webDifficultData.Count);
                }
                break;
        }
    }
    /// <summary>
    /// Returns one field of the question at the stored index. Value 1 is the question text and
    /// values 2 to 5 are answers one to four, so GetData("easy", 3) returns answ_2. Any other value
    /// or grade returns null.
    /// </summary>
    public string GetData(string grade, int value)
    {
        string returnVal = null;
        switch (grade)
        {
            case "easy":
                {
                    switch (value)
                    {
                        case 1:
                            returnVal = webEasyData[index].ques;
                            break;
                        case 2:
                            returnVal = webEasyData[index].answ_1;
                            break;
                        case 3:
                            returnVal = webEasyData[index].answ_2;
                            break;
                        case 4:
                            returnVal = webEasyData[index].answ_3;
                            break;
                        case 5:
                            returnVal = webEasyData[index].answ_4;
                            break;
                    }
                }
                break;
            case "middle":
                {
                    switch (value)
                    {
                        case 1:
                            returnVal = webMiddleData[index].ques;
                            break;
                        case 2:
                            returnVal = webMiddleData[index].answ_1;
                            break;
                        case 3:
                            returnVal = webMiddleData[index].answ_2;
                            break;
                        case 4:
                            returnVal = webMiddleData[index].answ_3;
                            break;
                        case 5:
                            returnVal = webMiddleData[index].answ_4;
                            break;
                    }
                }
                break;
            case "difficult":
                {
                    switch (value)
                    {
                        case 1:
                            returnVal = webDifficultData[index].ques;
                            break;
                        case 2:
                            returnVal = webDifficultData[index].answ_1;
                            break;
                        case 3:
                            returnVal = webDifficultData[index].answ_2;
                            break;
                        case 4:
                            returnVal = webDifficultData[index].answ_3;
                            break;
                        case 5:
                            returnVal = webDifficultData[index].answ_4;
                            break;
                    }
                }
                break;
        }

        UnityEngine.Debug.Log("GETDATA : " + grade + ", Value : " + value + ", String : " + returnVal);
        return returnVal;
    }
    /// <summary>
    /// Returns the same object as the static Instance field, which is null until an Awake has run.
    /// </summary>
    public static WebDatabase_DradaVex GetInstance()
    {
        return Instance;
    }
}
