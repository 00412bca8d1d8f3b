/// <summary>
/// Holds Data For Head Hair
/// Reference Pool For World_Body_Master_Objects
/// </summary>
public struct Head_Hair_Body_Part_Template_Class
{
    /// <summary>
    /// All values are text, including time acquired and age.
    /// </summary>
    public string NAME;    //NAME
    public string ID;   //ID
    public string SIZE;   //SIZE
    public string COLOR; //COLOR
    public string TIME_ACQUIRED;   //TIME_ACQUIRED 
    public string AGE;   //AGE
}
