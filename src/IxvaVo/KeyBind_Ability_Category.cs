/*
 * Ability key-bind categories; Undefined comes first, so it is the default value.
 */
namespace IxvaVo
{
  public enum KeyBind_Ability_Category
  {
    Undefined,
    Generic,
    Music,
  }


}
