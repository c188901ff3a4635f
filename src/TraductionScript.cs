using UnityEngine;

public class TraductionScript : MonoBehaviour {

    public string[] french;
    public string[] english;
    public string[] chinese;


    string language;

    /// <summary>
    /// language stays null until Start runs.
    /// </summary>
    void Start () {

        language = Application.systemLanguage.ToString();

    }
	
	void Update () {
		
	}

    /// <summary>
    /// Chinese covers the generic value, Simplified and Traditional; any other language falls back to English.
    /// All three arrays need matching indices.
    /// </summary>
    public string GetString(int pos){

        if (language == "Chinese" || language == "ChineseSimplified" || language == "ChineseTraditional") {
            return chinese[pos];
        } else if (language == "French") {
            return french[pos];
        } else {
            return english[pos];// english
        }
    }

}
