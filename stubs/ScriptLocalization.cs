// Stand-in for I2 Localization's generated term class: the English text of the two terms.
namespace I2.Loc
{
    public static class ScriptLocalization
    {
        public static string WINNER_WINNER__CHICKEN_DINNER_ = "WINNER WINNER, CHICKEN DINNER!";
        public static string don_t_give_up__keep_on_going_ = "don't give up, keep on going!";
    }
}
