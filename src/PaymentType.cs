/*
 * How a product is paid for. Holds the names of the older shop (Real, Free, NK, KMF) and of the
 * newer one (MainCurrency, SecondaryCurrency, KnownPrice) side by side.
 */
public enum PaymentType
{
    Real = 0,

    Free,
    KMF,
    NK,

    MainCurrency,
    SecondaryCurrency,
    KnownPrice
}
