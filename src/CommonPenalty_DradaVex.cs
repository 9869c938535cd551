using UnityEngine;

public class CommonPenalty_DradaVex : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnDisable()
    {
        gameObject.transform.localPosition = new Vector3(0, 2000, 0);
        gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
    }

    private void OnEnable()
    {
        AudioManager_DradaVex.GetInstance().SoundStrat("Tray");

    }
}
