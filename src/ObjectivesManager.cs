using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Types the current mission text into the panel, one character every speed seconds.
/// </summary>
public class ObjectivesManager : MonoBehaviour {
    public Text textarea;
    public string[] dialogues;
    int dialogueindex;
    int characterindex;
    public float speed = 0.1f;
    public static bool writeDialogue;
    public GameObject DialoguePanel;
    int objectiveprompt;
    // Use this for initialization
    void Start () {
        writeDialogue = true;
        showobjective();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter(Collider col)
    {
        if( col.tag == "Player")
        {
            showobjective();
        }
    }

    public void showobjective()
    {
        
        writeDialogue = true;
        // NextTask indexes dialogues, so the array needs an entry for every task value.
        objectiveprompt = PlayerPrefs.GetInt("NextTask");
        DialoguePanel.SetActive(true);
        // A new showing types the text from its start and drops the earlier typing and clearing.
        StopAllCoroutines();
        CancelInvoke();
        characterindex = 0;
        StartCoroutine(DisplayTimer());
    }

    IEnumerator DisplayTimer()
    {

        while (writeDialogue)
        {
            yield return new WaitForSeconds(speed);
            // Substring accepts lengths up to Length; past that the typing ends and the full text
            // stays until stopit clears it 10 s later.
            if (characterindex > dialogues[objectiveprompt].Length)
            {
                Invoke("stopit", 10f);
                yield break;
            }
            else
            {
                textarea.text = dialogues[objectiveprompt].Substring(0, characterindex);
       
                characterindex++;
            }
        }
    }

    void stopit() { 
        StopCoroutine(DisplayTimer());
        writeDialogue = false;
        textarea.text = "";
        DialoguePanel.SetActive(false);
        characterindex = 0;
    }
}
