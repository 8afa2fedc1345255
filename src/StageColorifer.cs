/*
 * Shows a stage banner each time this object is enabled and fades its colour along the gradient
 * over two seconds before disabling itself. Each enable raises num, so stage numbers count up.
 * From stage 2 on it records the stage and awards (num-1)·1000 points, e.g. 2000 at stage 3.
 */
using UnityEngine;

public class StageColorifer : MonoBehaviour {

    [SerializeField] Gradient grad;
    [SerializeField] TextMesh txt, txtStageBar;
    float dt = 0;
    public int num = 1;
    private GameState gameState;

    public int GetStage()
    {
        return num;
    }

    void Awake()
    {
        gameState = (GameState)FindObjectOfType(typeof(GameState));
    }

	void OnEnable () {
        dt = 0f;
        if (num > 1)
        {
            AchievementStats.Stage = num;
            gameState.AddPoints((num - 1) * 1000);
            txt.text = "Stage " + num.ToString() + '\n' + "+" + ((num - 1) * 1000).ToString("0") + " points";          
            txtStageBar.text = "Stage " + num.ToString();
        }
        else
        {
            txt.text = "Stage " + num.ToString();
        }
        num++;
        txt.color = grad.Evaluate(0f);
     }

    void Update()
    {
        dt += Time.deltaTime;
        if (dt > 2f)
        {
            gameObject.SetActive(false);
        }

        txt.color = grad.Evaluate(dt / 2f);
    }
}
