/// <summary>
/// Names seventeen toys valued from zero in listed order; Toy_Num, valued 17, comes last and equals
/// their count.
/// </summary>
public enum ToyEnum
{
    Toy_College_Degree,
    Toy_Stump,
    Toy_Plastic_Water_Bottle,
    Toy_Copy_Of_Dad_Quest,
    Toy_Bobby_Pin,
    Toy_Yoyo,
    Toy_Dollar_Bill,
    Toy_Light_Up_Shoes,
    Toy_Scissors,
    Toy_Cookie,
    Toy_Sandwich,
    Toy_Explosive_Tag,
    Toy_Disposable_Camera,
    Toy_Matches,
    Toy_HotCars_TM,
    Toy_Power_Line,
    Toy_Boomerang,
    Toy_Num
}
