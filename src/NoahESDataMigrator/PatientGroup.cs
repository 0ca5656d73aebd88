namespace PRIVEVEX.Noah.NoahESDataMigrator
{
    public class PatientGroup
    {
        public string Name { get; set; }
    }
}
