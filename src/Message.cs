/// <summary>
/// Declares one operation that prints something at a given row.
/// </summary>
interface Message {
    void Print(int row);
}
