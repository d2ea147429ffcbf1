/*
 * Plain field holders for receipt data: JSON with signature, and store, transaction and payload.
 */
using UnityEngine;

public class ValidateReceiptObject
{
    public string json;
    public string signature;
}

public class RootValidateReceiptObject {
    public string Store;
    public string TransactionID;
    public string Payload;
}
