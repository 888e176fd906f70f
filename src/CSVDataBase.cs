/// <summary>
/// Empty base class that WeightClassData derives from; it adds nothing to CSVLoaderInterface.
/// </summary>
public class CSVDataBase : CSVLoaderInterface
{

}
