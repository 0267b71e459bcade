// Stand-in for the OneStore SDK's callback types that IAPManager names; nothing calls those callbacks here, no network is used.

public enum LoginResultState { LoginSucceed, LoginFailed }

public enum FastRegisterError { Unknown }
