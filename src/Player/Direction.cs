/*
 * Four compass directions, listed clockwise starting from North.
 */
namespace Player{
    public enum Direction{
        North,
        East,
        Sourth,
        West
    }
}
