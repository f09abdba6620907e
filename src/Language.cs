/*
 * Game languages. Saved as an int and used as the column index of Localization's words, so the
 * order is the column order of the table.
 */
public enum Language
{
    English = 0,
    Russuan,
    Chinese,
    Korean,
    Japanese,
    Spanish,
    French,
    German
}
