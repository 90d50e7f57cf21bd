/*
 * Counts key presses toward keysToHit and turns the fraction into a percentage label, a growing
 * bar and a reveal of fakeCode at four characters per press. Once the fraction reaches 1 it is
 * clamped and doneCallback(true) runs; this repeats each frame until StopMinigame sets done.
 */
using TMPro;
using UnityEngine;

public class HackerTyperMinigame : Minigame
{
    public int keysToHit = 100;
    public TextMeshProUGUI code;
    public TextMeshProUGUI progressText;
    public GameObject progressBar;
    int keysHit;
    float fullWidth;
    bool done = false;

    string fakeCode = "struct hack_l33t init_hack = { phish.usage = INIT_CODE(2) };\r\n" +
    "struct hack_l33t *groups_alloc(int dataSize){\r\n" +
    "struct hack_l33t *data_info;\r\n" +
    "int nblocks;\r\n" +
    "int i;\r\n" +
    "nblocks = (dataSize + PROTECTION_PER_BLOCK - 1)/NGROUPS_PER_BLOCK;\r\n" +
    "nblocks = nblocks ? : 1;\r\n" +
    "hack_l33t = kmalloc(sizeof(*hack_l33t) + nblocks*sizeof(phish *), SUCKER_USER);\r\n" +
    "if (!hack_l33t)\r\n" +
    "    return NULL;\r\n" +
    "else\r\n    " +
    "steal(hack_l33t, USER);" +
    "     ";

    // Start is called before the first frame update
    void Start()
    {
        keysHit = 0;
        code.text = "";
        SetInstructionText("Type!");
    }

    // Update is called once per frame
    void Update()
    {
        if(done) return;

        if(Input.anyKeyDown)
        {
            keysHit++;
        }
        // Example: keysToHit 100 and 37 presses give 0.37, shown as HACKING... 37%, with 148
        // characters of code revealed.
        float percent = (float)keysHit/keysToHit;

        if(percent >= 1)
        {
            percent = 1;
            doneCallback(true);
        }

        if(done)
        {
            progressText.text = "HACKING COMPLETE";
        }
        else
        {
            var p = Mathf.RoundToInt(percent*100);
            progressText.text = "HACKING... " + p + "%";
        }

        code.text = fakeCode.Substring(0, Mathf.Min(keysHit*4, fakeCode.Length));
        // Scaling x by percent while moving the centre to -0.5 + 0.5*percent keeps the left edge
        // at -0.5 for a bar one unit wide, so the bar grows rightward.
        progressBar.transform.localPosition = new Vector3(-0.5f + 0.5f*percent, 0, 0);
        progressBar.transform.localScale = new Vector3(percent, 1, 1);
    }

    public override void StopMinigame()
    {
        done = true;
    }
}
