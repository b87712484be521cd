/*
 * Names the two modes a stage can take, Real and Yomi.
 */
namespace Stage{
    public enum StageMode{
        Real,
        Yomi
    }
}
