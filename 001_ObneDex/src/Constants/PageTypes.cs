namespace ObneDex.Constants
{
    /// <summary>
    /// The kinds of detail page, each loaded from its own service address.
    /// </summary>
    public enum PageTypes
    {
        Flight,
        DutyPeriod,
        DutyPeriodSupp,
        GetSequence,
        GetSequenceSupp,
        RoSequence,
        RoSequenceSupp,
        GuaranteeDutyPeriods,
        GuaranteeGTime,
        GuaranteeFTime,
        HybridROSequence,
        HybridSequence,
        PilotMonthList,
        TrainingMealsNoTax,
        TrainingMealsTax,
        SummaryItems
    }
}
