/// <summary>
/// The advanceLv argument of PoolManager.BorrowResource; None is the plain borrow.
/// </summary>
public static class PoolType
{
    public const int None = 0;
}
