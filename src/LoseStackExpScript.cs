/// <summary>
/// The base exp after a bite: the stack loses its reduce, the enemy's exp is added, and a combo
/// doubles the gain.
/// </summary>
public class LoseStackExpScript
{
    private int tempBaseExp;
    private readonly int reduce;
    private readonly int stackExp;
    private readonly int enemyExp;
    private readonly bool isCombo;

    public LoseStackExpScript(int tempBaseExp, int reduce, int stackExp, int enemyExp, bool isCombo)
    {
        this.tempBaseExp = tempBaseExp;
        this.reduce = reduce;
        this.stackExp = stackExp;
        this.enemyExp = enemyExp;
        this.isCombo = isCombo;
    }

    public int getNewExp()
    {
        int newExp = System.Math.Max(0, stackExp - reduce) + enemyExp;
        return isCombo ? newExp * 2 : newExp;
    }

    public void sumExp(int newExp)
    {
        tempBaseExp += newExp;
    }

    public int GetTempBaseExp()
    {
        return tempBaseExp;
    }
}
