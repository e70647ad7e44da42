namespace Zaldenia.Core
{
    /// <summary>
    /// The kind of row a form item is shown as. Names that view models and views use for the same
    /// kind of row share one value.
    /// </summary>
    public enum SectionItemType
    {
        Html,
        Text,
        TextInput,
        Input = TextInput,
        EmailAddress,
        Email = EmailAddress,
        PasswordInput,
        Toggle,
        Switch = Toggle,
        CheckBox = Toggle,
        MultipleChoice = Toggle,
        Button,
        Confirm,
        Custom,
        CustomType = Custom,
        Image = Custom,
        DecimalField,
        Metric = DecimalField,
        Link,
        List = Link,
        Custom2,
        Custom3
    }
}
